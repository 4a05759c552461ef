/*
 * Defines one ability's configuration: timing, targeting, ranges, stats, presentation and the ids
 * of related effects, troops, projectiles, child abilities, feedback group and overlay assets.
 * ReadKey is called per key as the keyed binary input is parsed, storing scalars directly, nested
 * objects through ReadObject or ReadObjects, and enum lists as uint arrays cast element by
 * element. Write emits the same keys in ascending order and leaves out most values that equal
 * their initial value. The JsonIgnore getters resolve each id field against the GameConfig
 * database on first use and cache the result, so set the id fields before those getters are read.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{	
	public partial class AbilityTemplate : RakshaItem
	{			
		/// <summary>
		/// Per-getter caches; each remains null until its lookup returns something and is not
		/// reassigned after that.
		/// </summary>
		private UnityAsset _castOverlay;
		private EffectTemplate[] _effects;
		private TroopTemplate[] _spawnTroops;
		private ProjectileTemplate[] _spawnProjectiles;
		private AbilityTemplate[] _childAbilities;
		private FeedbackGroup _feedbackGroup;
		private AssetPoolConfig _castOverlayPool;
		
		/// <summary>
		/// id is the only string field written unconditionally, even when empty.
		/// </summary>
		public string id = string.Empty;
		/// <summary>
		/// chance starts at 1f and is written only when different, so an item without key 2 reads
		/// back as 1f.
		/// </summary>
		[DefaultValue(1f)]
		public float chance = 1f;
		public AbilityTargets[] targets = new AbilityTargets[]{};
		[DefaultValue(0f)]
		public float castTime = 0f;
		[DefaultValue(0f)]
		public float postCastTime = 0f;
		[DefaultValue(0f)]
		public float cooldown = 0f;
		[DefaultValue(null)]
		public FloatRange range;
		[DefaultValue(null)]
		public FloatRange areaRange;
		public string[] preferences = new string[]{};
		public AbilityTag[] tags = new AbilityTag[]{};
		public EntityStat[] stats = new EntityStat[]{};
		[DefaultValue("")]
		public string resistibleType = string.Empty;
		[DefaultValue(0L)]
		public uint maxTargets = 0;
		/// <summary>
		/// troopAnimation has no field initializer, so a new item holds the enum's zero value, and
		/// Write omits it while it is zero.
		/// </summary>
		[DefaultValue(AbilityAnimationType.Attack)]
		public AbilityAnimationType troopAnimation;
		[DefaultValue(ManaBarMode.None)]
		public ManaBarMode manaBar = ManaBarMode.None;
		[DefaultValue("")]
		public string soundKey = string.Empty;
		[DefaultValue("")]
		public string castOverlay_id = string.Empty;
		public string[] targetableFlags = new string[]{};
		public string[] notTargetableFlags = new string[]{};
		[DefaultValue(null)]
		public StealTowerSpellAbility stealTowerSpell;
		[DefaultValue(null)]
		public LunarScalingAbility lunarScaling;
		[DefaultValue(false)]
		public bool ignoreTargetability = false;
		[DefaultValue(null)]
		public DamageInfo damage;
		public string[] effects_id = new string[]{};
		public string[] spawnTroops_id = new string[]{};
		public string[] spawnProjectiles_id = new string[]{};
		[DefaultValue(0f)]
		public float spawnDistance = 0f;
		public string[] childAbilities_id = new string[]{};
		[DefaultValue(0f)]
		public float projectileHeight = 0f;
		/// <summary>
		/// feedbackGroup_id starts as the literal "default", so Write emits key 107 and the
		/// feedbackGroup getter looks up that id unless the field is cleared.
		/// </summary>
		[DefaultValue("default")]
		public string feedbackGroup_id = "default";
		[DefaultValue("")]
		public string castOverlayPool_id = string.Empty;
		[DefaultValue("")]
		public string triggerCommand = string.Empty;
		
		public AbilityTemplate()
		{
		}
		
		public AbilityTemplate(RakshaRoot root) : base(root)
		{
		}
		
		[JsonIgnore]
		public UnityAsset castOverlay
		{
			get
			{
				// A null lookup result is not stored, so while castOverlay_id names nothing in the
				// database every read calls GetUnityAssetById again.
				if( _castOverlay == null && !string.IsNullOrEmpty( castOverlay_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_castOverlay = db.GetUnityAssetById( castOverlay_id );
					}
				}
				return _castOverlay;
			}
		}
		[JsonIgnore]
		public EffectTemplate[] effects
		{
			get
			{
				// The list getters check only their cache, not the id array, so they call the
				// database even when the array is empty.
				if( _effects == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_effects = db.GetEffectsList( effects_id );
					}
				}
				return _effects;
			}
		}
		[JsonIgnore]
		public TroopTemplate[] spawnTroops
		{
			get
			{
				if( _spawnTroops == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_spawnTroops = db.GetTroopsList( spawnTroops_id );
					}
				}
				return _spawnTroops;
			}
		}
		[JsonIgnore]
		public ProjectileTemplate[] spawnProjectiles
		{
			get
			{
				if( _spawnProjectiles == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_spawnProjectiles = db.GetProjectilesList( spawnProjectiles_id );
					}
				}
				return _spawnProjectiles;
			}
		}
		[JsonIgnore]
		public AbilityTemplate[] childAbilities
		{
			get
			{
				if( _childAbilities == null )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_childAbilities = db.GetAbilitiesList( childAbilities_id );
					}
				}
				return _childAbilities;
			}
		}
		[JsonIgnore]
		public FeedbackGroup feedbackGroup
		{
			get
			{
				if( _feedbackGroup == null && !string.IsNullOrEmpty( feedbackGroup_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_feedbackGroup = db.GetFeedbackGroupById( feedbackGroup_id );
					}
				}
				return _feedbackGroup;
			}
		}
		[JsonIgnore]
		public AssetPoolConfig castOverlayPool
		{
			get
			{
				if( _castOverlayPool == null && !string.IsNullOrEmpty( castOverlayPool_id ) )
				{
					var db = GetDb<GameConfig>();
					if( db != null )
					{
						_castOverlayPool = db.GetPoolById( castOverlayPool_id );
					}
				}
				return _castOverlayPool;
			}
		}
		
		/// <summary>
		/// Each case overwrites its field, so if a key repeats, the last value read wins; keys with
		/// no case go to _input.Skip().
		/// </summary>
		protected override void ReadKey( int _key, ProtoInput _input )
		{
			switch( _key )
			{
				case 1:
					this.id = _input.ReadString();
					break;
				case 2:
					this.chance = _input.ReadFloat();
					break;
				case 3:
					// Enum lists arrive as uint arrays: the target array is sized from the values
					// read and each value is cast to AbilityTargets. For example, [2, 0] becomes {
					// (AbilityTargets)2, (AbilityTargets)0 }, and walking from the end fills the
					// same slots a forward loop would.
					uint[] _targetsInts = _input.ReadUints();
					this.targets = new AbilityTargets[_targetsInts.Length];
					for( var i = targets.Length - 1 ; i >= 0 ; --i )
					{
						this.targets[i] = (AbilityTargets)_targetsInts[i];
					}
					break;
				case 4:
					this.castTime = _input.ReadFloat();
					break;
				case 5:
					this.postCastTime = _input.ReadFloat();
					break;
				case 6:
					this.cooldown = _input.ReadFloat();
					break;
				case 7:
					this.range = (FloatRange)_input.ReadObject( typeof(FloatRange) );
					break;
				case 8:
					this.areaRange = (FloatRange)_input.ReadObject( typeof(FloatRange) );
					break;
				case 9:
					this.preferences = _input.ReadStrings();
					break;
				case 10:
					uint[] _tagsInts = _input.ReadUints();
					this.tags = new AbilityTag[_tagsInts.Length];
					for( var i = tags.Length - 1 ; i >= 0 ; --i )
					{
						this.tags[i] = (AbilityTag)_tagsInts[i];
					}
					break;
				case 11:
					this.stats = (EntityStat[])_input.ReadObjects( typeof(EntityStat));
					break;
				case 13:
					this.resistibleType = _input.ReadString();
					break;
				case 14:
					this.maxTargets = _input.ReadUint();
					break;
				case 15:
					// troopAnimation and manaBar arrive as plain uints and are cast to their
					// enums; a C# enum cast does not check the range, so an unknown number is kept
					// as is.
					this.troopAnimation = (AbilityAnimationType)_input.ReadUint();
					break;
				case 16:
					this.manaBar = (ManaBarMode)_input.ReadUint();
					break;
				case 19:
					this.soundKey = _input.ReadString();
					break;
				case 20:
					this.castOverlay_id = _input.ReadString();
					break;
				case 21:
					this.targetableFlags = _input.ReadStrings();
					break;
				case 22:
					this.notTargetableFlags = _input.ReadStrings();
					break;
				case 23:
					this.stealTowerSpell = (StealTowerSpellAbility)_input.ReadObject( typeof(StealTowerSpellAbility) );
					break;
				case 24:
					this.lunarScaling = (LunarScalingAbility)_input.ReadObject( typeof(LunarScalingAbility) );
					break;
				case 25:
					this.ignoreTargetability = _input.ReadBool();
					break;
				case 100:
					this.damage = (DamageInfo)_input.ReadObject( typeof(DamageInfo) );
					break;
				case 101:
					this.effects_id = _input.ReadStrings();
					break;
				case 102:
					this.spawnTroops_id = _input.ReadStrings();
					break;
				case 103:
					this.spawnProjectiles_id = _input.ReadStrings();
					break;
				case 104:
					this.spawnDistance = _input.ReadFloat();
					break;
				case 105:
					this.childAbilities_id = _input.ReadStrings();
					break;
				case 106:
					this.projectileHeight = _input.ReadFloat();
					break;
				case 107:
					this.feedbackGroup_id = _input.ReadString();
					break;
				case 108:
					this.castOverlayPool_id = _input.ReadString();
					break;
				case 109:
					this.triggerCommand = _input.ReadString();
					break;
				default:
					_input.Skip();
					break;
			}
		}
		
		public override void Write( ProtoOutput _output )
		{
			// id goes first and always; the remaining keys follow in ascending order, from 2 up to
			// 109.
			_output.Write( 1, this.id );
			if( this.chance != 1f ) _output.Write( 2, this.chance );
			if( this.targets != null && this.targets.Length > 0 )
			{
				// Each target is written as its own key-3 uint, one Write call per element,
				// whereas ReadKey reads key 3 with a single ReadUints call. An empty or null array
				// writes nothing for key 3, and a reader then keeps the empty initial array.
				for( int i = 0, c = this.targets.Length ; i < c ; ++i )
				{
					_output.Write( 3, (uint)this.targets[i] );
				}
			}
			if( this.castTime != 0f ) _output.Write( 4, this.castTime );
			if( this.postCastTime != 0f ) _output.Write( 5, this.postCastTime );
			if( this.cooldown != 0f ) _output.Write( 6, this.cooldown );
			if( this.range != null ) _output.Write( 7, this.range );
			if( this.areaRange != null ) _output.Write( 8, this.areaRange );
			_output.Write( 9, this.preferences );
			if( this.tags != null && this.tags.Length > 0 )
			{
				for( int i = 0, c = this.tags.Length ; i < c ; ++i )
				{
					_output.Write( 10, (uint)this.tags[i] );
				}
			}
			// stats, like the other nested-object fields, is skipped only when null; an empty
			// array is still passed to Write.
			if( this.stats != null ) _output.Write( 11, this.stats );
			if( !string.IsNullOrEmpty( this.resistibleType ) ) _output.Write( 13, this.resistibleType );
			if( this.maxTargets != 0 ) _output.Write( 14, this.maxTargets );
			if( this.troopAnimation != 0 ) _output.Write( 15, (uint)this.troopAnimation );
			if( this.manaBar != ManaBarMode.None ) _output.Write( 16, (uint)this.manaBar );
			if( !string.IsNullOrEmpty( this.soundKey ) ) _output.Write( 19, this.soundKey );
			if( !string.IsNullOrEmpty( this.castOverlay_id ) ) _output.Write( 20, this.castOverlay_id );
			// The string arrays (preferences, the two flag lists and the _id lists) go to Write
			// with no null or empty check.
			_output.Write( 21, this.targetableFlags );
			_output.Write( 22, this.notTargetableFlags );
			if( this.stealTowerSpell != null ) _output.Write( 23, this.stealTowerSpell );
			if( this.lunarScaling != null ) _output.Write( 24, this.lunarScaling );
			if( this.ignoreTargetability ) _output.Write( 25, this.ignoreTargetability );
			if( this.damage != null ) _output.Write( 100, this.damage );
			_output.Write( 101, this.effects_id );
			_output.Write( 102, this.spawnTroops_id );
			_output.Write( 103, this.spawnProjectiles_id );
			if( this.spawnDistance != 0f ) _output.Write( 104, this.spawnDistance );
			_output.Write( 105, this.childAbilities_id );
			if( this.projectileHeight != 0f ) _output.Write( 106, this.projectileHeight );
			if( !string.IsNullOrEmpty( this.feedbackGroup_id ) ) _output.Write( 107, this.feedbackGroup_id );
			if( !string.IsNullOrEmpty( this.castOverlayPool_id ) ) _output.Write( 108, this.castOverlayPool_id );
			if( !string.IsNullOrEmpty( this.triggerCommand ) ) _output.Write( 109, this.triggerCommand );
		}
	}
}
