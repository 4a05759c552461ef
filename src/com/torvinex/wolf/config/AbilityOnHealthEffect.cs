/*
 * Describes abilities and effects tied to a health range, read and written in the keyed binary
 * format. ReadKey assigns fields by key and skips keys it has no case for. The four getters turn
 * abilities_id, abilityFromParent_id, abilityToParent_id and selfEffects_id into template objects
 * on first use and cache them in the private fields.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AbilityOnHealthEffect : RakshaItem
	{			
		/// <summary>
		/// Caches filled by the getters below; each stays null until its database lookup returns
		/// something.
		/// </summary>
		private AbilityTemplate[] _abilities;
		private AbilityTemplate _abilityFromParent;
		private AbilityTemplate _abilityToParent;
		private EffectTemplate[] _selfEffects;
		
		[DefaultValue(null)]
		public FloatRange healthRange;
		[DefaultValue(true)]
		public bool percentage = true;
		[DefaultValue(0L)]
		public uint ammo = 0;
		public string[] abilities_id = new string[]{};
		[DefaultValue("")]
		public string abilityFromParent_id = string.Empty;
		[DefaultValue("")]
		public string abilityToParent_id = string.Empty;
		[DefaultValue(false)]
		public bool checkImmediately = false;
		public string[] selfEffects_id = new string[]{};
		
		public AbilityOnHealthEffect()
		{
		}
		
		public AbilityOnHealthEffect(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public AbilityTemplate[] abilities
		{
			get
			{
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
		[JsonIgnore]
		public AbilityTemplate abilityFromParent
		{
			get
			{
				// An empty id skips the lookup and returns null; a null result from GetAbilityById
				// is not cached, so the lookup repeats on the next read.
				if( _abilityFromParent == null && !string.IsNullOrEmpty( abilityFromParent_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_abilityFromParent = db.GetAbilityById( abilityFromParent_id );
					}
				}
				return _abilityFromParent;
			}
		}
		[JsonIgnore]
		public AbilityTemplate abilityToParent
		{
			get
			{
				if( _abilityToParent == null && !string.IsNullOrEmpty( abilityToParent_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_abilityToParent = db.GetAbilityById( abilityToParent_id );
					}
				}
				return _abilityToParent;
			}
		}
		[JsonIgnore]
		public EffectTemplate[] selfEffects
		{
			get
			{
				// Unlike the single-id getters, this one has no empty-id check, so GetEffectsList
				// is called with whatever selfEffects_id holds.
				if( _selfEffects == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_selfEffects = db.GetEffectsList( selfEffects_id );
					}
				}
				return _selfEffects;
			}
		}
		
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					// healthRange is read as a nested FloatRange object; if key 1 never appears it
					// stays null, and Write then omits it.
					this.healthRange = (FloatRange)_input.ReadObject( typeof(FloatRange) );
					break;
				case 2:
					this.percentage = _input.ReadBool();
					break;
				case 3:
					this.ammo = _input.ReadUint();
					break;
				case 4:
					this.abilities_id = _input.ReadStrings();
					break;
				case 5:
					this.abilityFromParent_id = _input.ReadString();
					break;
				case 6:
					this.abilityToParent_id = _input.ReadString();
					break;
				case 7:
					this.checkImmediately = _input.ReadBool();
					break;
				case 8:
					this.selfEffects_id = _input.ReadStrings();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			if( this.healthRange != null ) _output.Write( 1, this.healthRange );
			// percentage starts true, so key 2 is emitted only for false; the other scalars follow
			// the same rule against their own initial values.
			if( !this.percentage ) _output.Write( 2, this.percentage );
			if( this.ammo != 0 ) _output.Write( 3, this.ammo );
			// The id arrays are handed to Write on every call, with no null or empty check.
			_output.Write( 4, this.abilities_id );
			if( !string.IsNullOrEmpty( this.abilityFromParent_id ) ) _output.Write( 5, this.abilityFromParent_id );
			if( !string.IsNullOrEmpty( this.abilityToParent_id ) ) _output.Write( 6, this.abilityToParent_id );
			if( this.checkImmediately ) _output.Write( 7, this.checkImmediately );
			_output.Write( 8, this.selfEffects_id );
		}
	}
}
