/*
 * Pairs a list of actions with an optional requirement id and a flag that negates it, read and
 * written in the keyed binary format, with the requirement resolved from GameConfig on first
 * access and cached.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class ActionItem : RakshaItem
	{			
		private RequirementTemplate _requirement;
		
		[DefaultValue("")]
		public string requirement_id = string.Empty;
		public BaseAction[] actions = new BaseAction[]{};
		[DefaultValue(false)]
		public bool negateRequirement = false;
		
		public ActionItem()
		{
		}
		
		public ActionItem(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public RequirementTemplate requirement
		{
			get
			{
				if( _requirement == null && !string.IsNullOrEmpty( requirement_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_requirement = db.GetRequirementById( requirement_id );
					}
				}
				return _requirement;
			}
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.requirement_id = _input.ReadString();
					break;
				case 2:
					// A factory is passed to ReadObjects, so each element is built by
					// BaseAction.ReadAndCreate from the input rather than as a plain BaseAction.
					this.actions = (BaseAction[])_input.ReadObjects( typeof(BaseAction), ( in_input ) => BaseAction.ReadAndCreate(in_input) );
					break;
				case 3:
					this.negateRequirement = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			if( !string.IsNullOrEmpty( this.requirement_id ) ) _output.Write( 1, this.requirement_id );
			if( this.actions != null ) _output.Write( 2, this.actions );
			// negateRequirement is written only when true; reading without key 3 leaves it false.
			if( this.negateRequirement ) _output.Write( 3, this.negateRequirement );
		}
	}
}
