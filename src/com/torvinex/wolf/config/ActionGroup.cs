/*
 * Groups action items under an id, with an optional requirement, a list of uint group numbers and
 * string key/value extensions, all carried in the keyed binary format. The requirement getter
 * resolves requirement_id through GameConfig on first use and caches it, and ReadKey and Write map
 * the fields to keys 1 to 4 and 1000.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class ActionGroup : RakshaItem
	{			
		private RequirementTemplate _requirement;
		
		public string id = string.Empty;
		[DefaultValue("")]
		public string requirement_id = string.Empty;
		public ActionItem[] actionItems = new ActionItem[]{};
		public uint[] abGroups = new uint[]{};
		public StringKeyStringValuePair[] extensions = new StringKeyStringValuePair[]{};
		
		public ActionGroup()
		{
		}
		
		public ActionGroup(RakshaRoot root) : base(root)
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
					this.id = _input.ReadString();
					break;
				case 2:
					this.requirement_id = _input.ReadString();
					break;
				case 3:
					// actionItems is replaced by the nested ActionItem objects read under key 3.
					this.actionItems = (ActionItem[])_input.ReadObjects( typeof(ActionItem));
					break;
				case 4:
					this.abGroups = _input.ReadUints();
					break;
				// Extensions sit at key 1000, apart from the field keys 1 to 4.
				case 1000:
					this.extensions = (StringKeyStringValuePair[])_input.ReadObjects( typeof(StringKeyStringValuePair));
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			// id and abGroups are written without checks, requirement_id only when non-empty, and
			// the object arrays only when non-null.
			_output.Write( 1, this.id );
			if( !string.IsNullOrEmpty( this.requirement_id ) ) _output.Write( 2, this.requirement_id );
			if( this.actionItems != null ) _output.Write( 3, this.actionItems );
			_output.Write( 4, this.abGroups );
			if( this.extensions != null ) _output.Write( 1000, this.extensions );
		}
	}
}
