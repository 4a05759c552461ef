/*
 * Describes one titan: its text, mana and power values, element type and tags, plus ids of many
 * related records such as portraits, spells, upgrade and mastery paths, abilities, rarity, troops,
 * banners and effects. Each id has a matching JsonIgnore property that resolves it through
 * GameConfig the first time it is read and keeps the result in a private field. ReadKey fills
 * fields from numbered keys, and Write emits them under the same numbers, leaving out most empty
 * or zero values. Because lookups are cached on first read, the object should be fully read before
 * any resolved property is used.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;
namespace com.torvinex.wolf.config
{
	public class TitanTemplate : RakshaItem
	{
		/// <summary>
		/// These are backing caches for the resolved properties below; each stays null until its
		/// getter finds the record.
		/// </summary>
		private ScalingSprite _portrait;
		
		private SpellTemplate[] _spells;
		
		private UnityAsset _fullscreenPortrait;
		
		private UnityAsset _backgroundPrefab;
		
		private TitanUpgradePath _upgradePath;
		
		private UnityAsset _largePortrait;
		
		private TitanMasteryPath _masteryPath;
		
		private DefensiveAbilityTemplate _defensiveAbility;
		
		private UnityAsset _backgroundTexture;
		
		private Rarity _baseRarity;
		
		private EnhanceMaterialTemplate _duplicateTitanMaterial;
		
		private TroopTemplate _battleTroop;
		
		private BannerTemplate _battleTroopBanner;
		
		private EffectTemplate[] _allTroopEffects;
		
		private UnityAsset _smallIcon;
		
		/// <summary>
		/// id is the only scalar field without a DefaultValueAttribute, and it is the only one
		/// Write emits without an emptiness check.
		/// </summary>
		public string id = string.Empty;
		
		/// <summary>
		/// type and level are plain values with no resolved counterpart; level travels under key 3
		/// as a ReadIntZ and WriteZ integer.
		/// </summary>
		[DefaultValueAttribute("")]
		public string type = string.Empty;
		
		[DefaultValueAttribute(0)]
		public int level;
		
		[DefaultValueAttribute("")]
		public string name = string.Empty;
		
		[DefaultValueAttribute("")]
		public string portrait_id = string.Empty;
		
		[DefaultValueAttribute(0)]
		public int startingMana;
		
		[DefaultValueAttribute(0)]
		public int maxMana;
		
		/// <summary>
		/// Like tags, allTroopEffects_id and backstory, this array is written on every Write, even
		/// when it is empty.
		/// </summary>
		public string[] spells_id = new string[0];
		
		[DefaultValueAttribute("")]
		public string fullscreenPortrait_id = string.Empty;
		
		[DefaultValueAttribute(0)]
		public int offensivePower;
		
		[DefaultValueAttribute("")]
		public string backgroundPrefab_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string upgradePath_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string description = string.Empty;
		
		[DefaultValueAttribute("")]
		public string largePortrait_id = string.Empty;
		
		public string[] tags = new string[0];
		
		[DefaultValueAttribute("")]
		public string masteryPath_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string defensiveAbility_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string backgroundTexture_id = string.Empty;
		
		/// <summary>
		/// The field has no initializer, so a fresh object holds the enum's zero value. Write omits
		/// it only when it equals TitanElementFire.
		/// </summary>
		[DefaultValueAttribute(TitanElementType.TitanElementFire)]
		public TitanElementType elementType;
		
		[DefaultValueAttribute("")]
		public string baseRarity_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string duplicateTitanMaterial_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string descriptionLong = string.Empty;
		
		[DefaultValueAttribute("")]
		public string battleTroop_id = string.Empty;
		
		[DefaultValueAttribute("")]
		public string battleTroopBanner_id = string.Empty;
		
		/// <summary>
		/// colour and backgroundSoundKey are stored as plain strings; nothing in this class
		/// resolves them.
		/// </summary>
		[DefaultValueAttribute("")]
		public string colour = string.Empty;
		
		[DefaultValueAttribute("")]
		public string backgroundSoundKey = string.Empty;
		
		public string[] allTroopEffects_id = new string[0];
		
		public string[] backstory = new string[0];
		
		[DefaultValueAttribute("")]
		public string obtainLocation = string.Empty;
		
		[DefaultValueAttribute("")]
		public string smallIcon_id = string.Empty;
		
		/// <summary>
		/// The root constructor passes root to RakshaItem. The resolved properties below call
		/// GetDb&lt;GameConfig&gt;() and return null when it yields nothing.
		/// </summary>
		public TitanTemplate(){}
		public TitanTemplate(RakshaRoot root) : base (root) {}

		[JsonIgnore]
		public ScalingSprite portrait 
		{
			get
			{
				// Single-id lookups skip the database when the id is empty and return null. A null
				// lookup result is not cached, so later reads retry.
				if(_portrait == null && !string.IsNullOrEmpty(portrait_id))
				{
					GameConfig tempDB_portrait = GetDb<GameConfig>();
					if(tempDB_portrait != null)
						_portrait = tempDB_portrait.GetScalingSpriteById(portrait_id);
				}
				return _portrait;
			}
		}
		
		[JsonIgnore]
		public SpellTemplate[] spells 
		{
			get
			{
				// List lookups have no empty-id check, so the call runs with spells_id as it
				// stands. Any non-null result is kept even if spells_id changes later.
				if(_spells == null)
				{
					GameConfig tempDB_spells = GetDb<GameConfig>();
					if(tempDB_spells != null)
						_spells = tempDB_spells.GetSpellsList(spells_id);
				}
				return _spells;
			}
		}
		
		/// <summary>
		/// fullscreenPortrait, backgroundPrefab, largePortrait, backgroundTexture and smallIcon all
		/// resolve through GetUnityAssetById and differ only in which id field they read.
		/// </summary>
		[JsonIgnore]
		public UnityAsset fullscreenPortrait 
		{
			get
			{
				if(_fullscreenPortrait == null && !string.IsNullOrEmpty(fullscreenPortrait_id))
				{
					GameConfig tempDB_fullscreenPortrait = GetDb<GameConfig>();
					if(tempDB_fullscreenPortrait != null)
						_fullscreenPortrait = tempDB_fullscreenPortrait.GetUnityAssetById(fullscreenPortrait_id);
				}
				return _fullscreenPortrait;
			}
		}
		
		[JsonIgnore]
		public UnityAsset backgroundPrefab 
		{
			get
			{
				if(_backgroundPrefab == null && !string.IsNullOrEmpty(backgroundPrefab_id))
				{
					GameConfig tempDB_backgroundPrefab = GetDb<GameConfig>();
					if(tempDB_backgroundPrefab != null)
						_backgroundPrefab = tempDB_backgroundPrefab.GetUnityAssetById(backgroundPrefab_id);
				}
				return _backgroundPrefab;
			}
		}
		
		[JsonIgnore]
		public TitanUpgradePath upgradePath 
		{
			get
			{
				// This is resolved by GetTitanUpgradePathById, and the returned object stays
				// cached; this class never resets it.
				if(_upgradePath == null && !string.IsNullOrEmpty(upgradePath_id))
				{
					GameConfig tempDB_upgradePath = GetDb<GameConfig>();
					if(tempDB_upgradePath != null)
						_upgradePath = tempDB_upgradePath.GetTitanUpgradePathById(upgradePath_id);
				}
				return _upgradePath;
			}
		}
		
		[JsonIgnore]
		public UnityAsset largePortrait 
		{
			get
			{
				if(_largePortrait == null && !string.IsNullOrEmpty(largePortrait_id))
				{
					GameConfig tempDB_largePortrait = GetDb<GameConfig>();
					if(tempDB_largePortrait != null)
						_largePortrait = tempDB_largePortrait.GetUnityAssetById(largePortrait_id);
				}
				return _largePortrait;
			}
		}
		
		/// <summary>
		/// This resolves to a TitanMasteryPath record, whose stars list holds the per-star rewards.
		/// </summary>
		[JsonIgnore]
		public TitanMasteryPath masteryPath 
		{
			get
			{
				if(_masteryPath == null && !string.IsNullOrEmpty(masteryPath_id))
				{
					GameConfig tempDB_masteryPath = GetDb<GameConfig>();
					if(tempDB_masteryPath != null)
						_masteryPath = tempDB_masteryPath.GetTitanMasteryPathById(masteryPath_id);
				}
				return _masteryPath;
			}
		}
		
		[JsonIgnore]
		public DefensiveAbilityTemplate defensiveAbility 
		{
			get
			{
				// If defensiveAbility_id names no record, the getter returns null and calls
				// GetDefensiveAbilityById again on each later read.
				if(_defensiveAbility == null && !string.IsNullOrEmpty(defensiveAbility_id))
				{
					GameConfig tempDB_defensiveAbility = GetDb<GameConfig>();
					if(tempDB_defensiveAbility != null)
						_defensiveAbility = tempDB_defensiveAbility.GetDefensiveAbilityById(defensiveAbility_id);
				}
				return _defensiveAbility;
			}
		}
		
		[JsonIgnore]
		public UnityAsset backgroundTexture 
		{
			get
			{
				if(_backgroundTexture == null && !string.IsNullOrEmpty(backgroundTexture_id))
				{
					GameConfig tempDB_backgroundTexture = GetDb<GameConfig>();
					if(tempDB_backgroundTexture != null)
						_backgroundTexture = tempDB_backgroundTexture.GetUnityAssetById(backgroundTexture_id);
				}
				return _backgroundTexture;
			}
		}
		
		[JsonIgnore]
		public Rarity baseRarity 
		{
			get
			{
				if(_baseRarity == null && !string.IsNullOrEmpty(baseRarity_id))
				{
					GameConfig tempDB_baseRarity = GetDb<GameConfig>();
					if(tempDB_baseRarity != null)
						_baseRarity = tempDB_baseRarity.GetRarityById(baseRarity_id);
				}
				return _baseRarity;
			}
		}
		
		[JsonIgnore]
		public EnhanceMaterialTemplate duplicateTitanMaterial 
		{
			get
			{
				if(_duplicateTitanMaterial == null && !string.IsNullOrEmpty(duplicateTitanMaterial_id))
				{
					GameConfig tempDB_duplicateTitanMaterial = GetDb<GameConfig>();
					if(tempDB_duplicateTitanMaterial != null)
						_duplicateTitanMaterial = tempDB_duplicateTitanMaterial.GetEnhanceMaterialById(duplicateTitanMaterial_id);
				}
				return _duplicateTitanMaterial;
			}
		}
		
		/// <summary>
		/// battleTroop and battleTroopBanner resolve independently, so one can be found while the
		/// other stays null.
		/// </summary>
		[JsonIgnore]
		public TroopTemplate battleTroop 
		{
			get
			{
				if(_battleTroop == null && !string.IsNullOrEmpty(battleTroop_id))
				{
					GameConfig tempDB_battleTroop = GetDb<GameConfig>();
					if(tempDB_battleTroop != null)
						_battleTroop = tempDB_battleTroop.GetTroopById(battleTroop_id);
				}
				return _battleTroop;
			}
		}
		
		[JsonIgnore]
		public BannerTemplate battleTroopBanner 
		{
			get
			{
				if(_battleTroopBanner == null && !string.IsNullOrEmpty(battleTroopBanner_id))
				{
					GameConfig tempDB_battleTroopBanner = GetDb<GameConfig>();
					if(tempDB_battleTroopBanner != null)
						_battleTroopBanner = tempDB_battleTroopBanner.GetBannerById(battleTroopBanner_id);
				}
				return _battleTroopBanner;
			}
		}
		
		/// <summary>
		/// This uses GetEffectsList, so, like spells, it keeps the array from the first non-null
		/// call regardless of how many ids it holds.
		/// </summary>
		[JsonIgnore]
		public EffectTemplate[] allTroopEffects 
		{
			get
			{
				if(_allTroopEffects == null)
				{
					GameConfig tempDB_allTroopEffects = GetDb<GameConfig>();
					if(tempDB_allTroopEffects != null)
						_allTroopEffects = tempDB_allTroopEffects.GetEffectsList(allTroopEffects_id);
				}
				return _allTroopEffects;
			}
		}
		
		[JsonIgnore]
		public UnityAsset smallIcon 
		{
			get
			{
				if(_smallIcon == null && !string.IsNullOrEmpty(smallIcon_id))
				{
					GameConfig tempDB_smallIcon = GetDb<GameConfig>();
					if(tempDB_smallIcon != null)
						_smallIcon = tempDB_smallIcon.GetUnityAssetById(smallIcon_id);
				}
				return _smallIcon;
			}
		}
		/// <summary>
		/// Keys run from 1 to 31 with no case for 10, so a key 10 in the input falls to default and
		/// is skipped; Write never emits key 10.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				case 1:
					id = _input.ReadString();
					break;
				case 2:
					type = _input.ReadString();
					break;
				case 3:
					// Integer fields use ReadIntZ here and WriteZ in Write; that pairing must be
					// kept, or values read back wrong.
					level = _input.ReadIntZ();
					break;
				case 4:
					name = _input.ReadString();
					break;
				case 5:
					portrait_id = _input.ReadString();
					break;
				case 6:
					startingMana = _input.ReadIntZ();
					break;
				case 7:
					maxMana = _input.ReadIntZ();
					break;
				case 8:
					spells_id = _input.ReadStrings();
					break;
				case 9:
					fullscreenPortrait_id = _input.ReadString();
					break;
				case 11:
					offensivePower = _input.ReadIntZ();
					break;
				case 12:
					backgroundPrefab_id = _input.ReadString();
					break;
				case 13:
					upgradePath_id = _input.ReadString();
					break;
				case 14:
					description = _input.ReadString();
					break;
				case 15:
					largePortrait_id = _input.ReadString();
					break;
				case 16:
					tags = _input.ReadStrings();
					break;
				case 17:
					masteryPath_id = _input.ReadString();
					break;
				case 18:
					defensiveAbility_id = _input.ReadString();
					break;
				case 19:
					backgroundTexture_id = _input.ReadString();
					break;
				case 20:
					// The enum travels as a uint, and a number outside TitanElementType's members
					// is still cast and stored.
					elementType = (TitanElementType)_input.ReadUint();
					break;
				case 21:
					baseRarity_id = _input.ReadString();
					break;
				case 22:
					duplicateTitanMaterial_id = _input.ReadString();
					break;
				case 23:
					descriptionLong = _input.ReadString();
					break;
				case 24:
					battleTroop_id = _input.ReadString();
					break;
				case 25:
					battleTroopBanner_id = _input.ReadString();
					break;
				case 26:
					colour = _input.ReadString();
					break;
				case 27:
					backgroundSoundKey = _input.ReadString();
					break;
				case 28:
					allTroopEffects_id = _input.ReadStrings();
					break;
				case 29:
					// Each key 29 entry assigns a whole new array, so if the key appears more than
					// once, the last occurrence wins.
					backstory = _input.ReadStrings();
					break;
				case 30:
					obtainLocation = _input.ReadString();
					break;
				case 31:
					smallIcon_id = _input.ReadString();
					break;
				default:
					// Skipping unknown keys lets data with extra fields still load, with those
					// fields dropped.
					_input.Skip();
					break;
			}
		}

        public override void Write(ProtoOutput _output)
        {
			// Write emits keys in ascending order, matching the case order in ReadKey. id is
			// written without an emptiness check, unlike the other strings.
			_output.Write(1U, id);
			if(!string.IsNullOrEmpty(type))
				_output.Write(2U, type);
			if(level != 0)
				_output.WriteZ(3U, level);
			// name, description, descriptionLong and obtainLocation are compared with string.Empty
			// rather than IsNullOrEmpty, so only an exactly empty string is left out.
			if(name != string.Empty)
				_output.Write(4U, name);
			if(!string.IsNullOrEmpty(portrait_id))
				_output.Write(5U, portrait_id);
			if(startingMana != 0)
				_output.WriteZ(6U, startingMana);
			if(maxMana != 0)
				_output.WriteZ(7U, maxMana);
			// String arrays are written unconditionally; the reader's starting value for each is
			// an empty array.
			_output.Write(8U, spells_id);
			if(!string.IsNullOrEmpty(fullscreenPortrait_id))
				_output.Write(9U, fullscreenPortrait_id);
			if(offensivePower != 0)
				_output.WriteZ(11U, offensivePower);
			if(!string.IsNullOrEmpty(backgroundPrefab_id))
				_output.Write(12U, backgroundPrefab_id);
			if(!string.IsNullOrEmpty(upgradePath_id))
				_output.Write(13U, upgradePath_id);
			if(description != string.Empty)
				_output.Write(14U, description);
			if(!string.IsNullOrEmpty(largePortrait_id))
				_output.Write(15U, largePortrait_id);
			_output.Write(16U, tags);
			if(!string.IsNullOrEmpty(masteryPath_id))
				_output.Write(17U, masteryPath_id);
			if(!string.IsNullOrEmpty(defensiveAbility_id))
				_output.Write(18U, defensiveAbility_id);
			if(!string.IsNullOrEmpty(backgroundTexture_id))
				_output.Write(19U, backgroundTexture_id);
			// elementType is left out when it is TitanElementFire, the value its
			// DefaultValueAttribute names.
			if(elementType != TitanElementType.TitanElementFire)
				_output.Write(20U, (uint)elementType);
			if(!string.IsNullOrEmpty(baseRarity_id))
				_output.Write(21U, baseRarity_id);
			if(!string.IsNullOrEmpty(duplicateTitanMaterial_id))
				_output.Write(22U, duplicateTitanMaterial_id);
			if(descriptionLong != string.Empty)
				_output.Write(23U, descriptionLong);
			if(!string.IsNullOrEmpty(battleTroop_id))
				_output.Write(24U, battleTroop_id);
			if(!string.IsNullOrEmpty(battleTroopBanner_id))
				_output.Write(25U, battleTroopBanner_id);
			if(!string.IsNullOrEmpty(colour))
				_output.Write(26U, colour);
			if(!string.IsNullOrEmpty(backgroundSoundKey))
				_output.Write(27U, backgroundSoundKey);
			_output.Write(28U, allTroopEffects_id);
			_output.Write(29U, backstory);
			if(obtainLocation != string.Empty)
				_output.Write(30U, obtainLocation);
			if(!string.IsNullOrEmpty(smallIcon_id))
				_output.Write(31U, smallIcon_id);
		}
	}
}
