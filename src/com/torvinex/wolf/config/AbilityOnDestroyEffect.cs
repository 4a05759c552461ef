/*
 * Holds the settings for abilities tied to a destroy event and moves them to and from the keyed
 * binary format through ReadKey and Write. The abilities getter later turns abilities_id into
 * AbilityTemplate objects through the GameConfig database and keeps the result.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AbilityOnDestroyEffect : RakshaItem
	{			
		private AbilityTemplate[] _abilities;
		
		public string[] abilities_id = new string[]{};
		[DefaultValue(false)]
		public bool giveExtraMana = false;
		[DefaultValue(0L)]
		public uint bonusManaOnDestruction = 0;
		[DefaultValue(true)]
		public bool useOriginalCaster = true;
		[DefaultValue(false)]
		public bool isNegative = false;
		
		public AbilityOnDestroyEffect()
		{
		}
		
		public AbilityOnDestroyEffect(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public AbilityTemplate[] abilities
		{
			get
			{
				// The lookup runs only while the cache is null, and a missing GameConfig returns
				// null and retries on the next read, so assign abilities_id before the first
				// successful read.
				if( _abilities == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_abilities = db.GetAbilitiesList( abilities_id );
					}
				}
				return _abilities;
			}
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.abilities_id = _input.ReadStrings();
					break;
				case 2:
					this.giveExtraMana = _input.ReadBool();
					break;
				case 3:
					this.bonusManaOnDestruction = _input.ReadUint();
					break;
				case 4:
					this.useOriginalCaster = _input.ReadBool();
					break;
				case 5:
					this.isNegative = _input.ReadBool();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			_output.Write( 1, this.abilities_id );
			if( this.giveExtraMana ) _output.Write( 2, this.giveExtraMana );
			if( this.bonusManaOnDestruction != 0 ) _output.Write( 3, this.bonusManaOnDestruction );
			// Each scalar is written only when it differs from its field initializer, so a reader
			// that never sees the key keeps that value; useOriginalCaster starts true and is
			// therefore written only when false.
			if( !this.useOriginalCaster ) _output.Write( 4, this.useOriginalCaster );
			if( this.isNegative ) _output.Write( 5, this.isNegative );
		}
	}
}
