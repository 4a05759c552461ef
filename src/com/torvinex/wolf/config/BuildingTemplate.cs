/*
 * Holds one building's configuration on top of the EntityTemplate fields and converts it to and
 * from the raksha keyed binary format. References to other config entries are stored as string
 * ids. The matching getters look each one up through GetDb<GameConfig>() on first use and cache
 * the result. ReadKey fills the field that matches each key it is given. Write emits the id, then
 * the base-class fields nested under key 2, then the remaining fields, most of them only when they
 * differ from their initial values. The private _wbase flag, shared by both methods, sends the
 * nested key-2 pass to the base class.
 */
namespace com.torvinex.wolf.config
{
	public class BuildingTemplate : EntityTemplate
	{
        public BuildingTemplate() 
        {}
        
        public BuildingTemplate(raksha.RakshaRoot root) : base(root) {}

        [System.ComponentModel.DefaultValue(0)]
        public int defensiveValue;
        [System.ComponentModel.DefaultValue(0)]
        public int width;
        [System.ComponentModel.DefaultValue(0)]
        public int height;
        [System.ComponentModel.DefaultValue(0)]
        public int goldStorage;
        [System.ComponentModel.DefaultValue(0)]
        public int mana;
        [System.ComponentModel.DefaultValue("")]
        public string shopCategory_id = string.Empty;
        private ShopCategory _shopCategory;
        /// <summary>
        /// JsonIgnore keeps the resolved object out of JsonFx serialization, so only
        /// shopCategory_id is stored; the getter below rebuilds the reference from it.
        /// </summary>
        [JsonFx.Json.JsonIgnore]
        public ShopCategory shopCategory { 
            get {
                // Looks the category up only when nothing is cached and an id is set, so an empty
                // id returns null with no lookup. A missing database or a null lookup result
                // leaves the cache empty, and the next access tries again. Once an object is
                // cached it is kept even if shopCategory_id changes later.
                if (_shopCategory == null && !string.IsNullOrEmpty(shopCategory_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _shopCategory = db.GetShopCategoryById(shopCategory_id);
                    }
                }
                return _shopCategory;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string uiImage_id = string.Empty;
        private ScalingSprite _uiImage;
        [JsonFx.Json.JsonIgnore]
        public ScalingSprite uiImage { 
            get {
                if (_uiImage == null && !string.IsNullOrEmpty(uiImage_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _uiImage = db.GetScalingSpriteById(uiImage_id);
                    }
                }
                return _uiImage;
            } 
        }
        [System.ComponentModel.DefaultValue("")]
        public string providesTroop_id = string.Empty;
        private TroopTemplate _providesTroop;
        [JsonFx.Json.JsonIgnore]
        public TroopTemplate providesTroop { 
            get {
                if (_providesTroop == null && !string.IsNullOrEmpty(providesTroop_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _providesTroop = db.GetTroopById(providesTroop_id);
                    }
                }
                return _providesTroop;
            } 
        }
        [System.ComponentModel.DefaultValue(ResourceType.NA)]
        public ResourceType productionResource;
        [System.ComponentModel.DefaultValue(0f)]
        public float productionResourcePerSec;
        [System.ComponentModel.DefaultValue(0)]
        public int productionResourceCap;
        [System.ComponentModel.DefaultValue(0)]
        public int maxTitanLevel;
        public string[] sprites_id = new string[0];
        private UnityAsset[] _sprites;
        [JsonFx.Json.JsonIgnore]
        public UnityAsset[] sprites { 
            get {
                // Unlike the single-id getters, this one has no empty check: the lookup runs even
                // for an empty sprites_id array, and a non-null result stays cached.
                // mithrilUpgradeData works the same way.
                if (_sprites == null)
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _sprites = db.GetUnityAssetsList(sprites_id);
                    }
                }
                return _sprites;
            } 
        }
        [System.ComponentModel.DefaultValue(-1f)]
        public float depthOffset = -1f;
        [System.ComponentModel.DefaultValue(0f)]
        public float turningSpeed;
        [System.ComponentModel.DefaultValue(0f)]
        public float defensivePower;
        [System.ComponentModel.DefaultValue("")]
        public string banner_id = string.Empty;
        private BannerTemplate _banner;
        [JsonFx.Json.JsonIgnore]
        public BannerTemplate banner { 
            get {
                if (_banner == null && !string.IsNullOrEmpty(banner_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _banner = db.GetBannerById(banner_id);
                    }
                }
                return _banner;
            } 
        }
        [System.ComponentModel.DefaultValue(1)]
        public uint requiresBuilder = 1;
        [System.ComponentModel.DefaultValue(0)]
        public uint providesBuilder;
        [System.ComponentModel.DefaultValue("default")]
        public string fxGroup_id = "default";
        private BuildingFxGroup _fxGroup;
        [JsonFx.Json.JsonIgnore]
        public BuildingFxGroup fxGroup { 
            get {
                if (_fxGroup == null && !string.IsNullOrEmpty(fxGroup_id))
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _fxGroup = db.GetBuildingFxById(fxGroup_id);
                    }
                }
                return _fxGroup;
            } 
        }
        public BuildingCharge[] charges = new BuildingCharge[0];
        [System.ComponentModel.DefaultValue(BuildingType.UndefinedBuildingType)]
        public BuildingType type;
        [System.ComponentModel.DefaultValue(0f)]
        public float titanBattleTroopChargeTime;
        [System.ComponentModel.DefaultValue(0f)]
        public float portraitZoom;
        [System.ComponentModel.DefaultValue(0f)]
        public float portraitYOffset;
        public string[] mithrilUpgradeData_id = new string[0];
        private MithrilUpgradeData[] _mithrilUpgradeData;
        [JsonFx.Json.JsonIgnore]
        public MithrilUpgradeData[] mithrilUpgradeData { 
            get {
                if (_mithrilUpgradeData == null)
                {
                    var db = GetDb<GameConfig>();
                    if (db != null)
                    {
                        _mithrilUpgradeData = db.GetMithrilUpgradeDataList(mithrilUpgradeData_id);
                    }
                }
                return _mithrilUpgradeData;
            } 
        }
        public string id = string.Empty;
        /// <summary>
        /// Set only around the nested key-2 read or write. While it is true, ReadKey and Write pass
        /// every call to EntityTemplate instead of handling this class's own keys.
        /// </summary>
        private bool _wbase;
		
        /// <summary>
        /// Integers use ReadIntZ, which pairs with WriteZ in Write, and enums arrive as unsigned
        /// values and are cast back. Keys with no case, such as 6, 8 or 31, are skipped, so their
        /// data is not kept for a later Write.
        /// </summary>
        protected override void ReadKey(int _key, raksha.ProtoInput _input)
        {
            if (_wbase)
            {
                base.ReadKey(_key, _input);
                return;
            }

			switch (_key) {

				case 1:
				id = (_input.ReadString());
				break;
				// Key 2 holds the EntityTemplate fields as a nested message read back into this
				// same object. Setting _wbase first makes the nested ReadKey calls reach
				// base.ReadKey. Clearing it afterwards brings back this class's keys for the rest
				// of the message.
				case 2:
				_wbase = true;
				_input.ReadObject(this);
				_wbase = false;
				break;
				case 3:
				defensiveValue = _input.ReadIntZ();
				break;
				case 4:
				width = _input.ReadIntZ();
				break;
				case 5:
				height = _input.ReadIntZ();
				break;

				case 7:
				goldStorage = _input.ReadIntZ();
				break;

				case 11:
				mana = _input.ReadIntZ();
				break;

				case 13:
				shopCategory_id = (_input.ReadString());
				break;
				case 14:
				uiImage_id = (_input.ReadString());
				break;

				case 16:
				providesTroop_id = (_input.ReadString());
				break;

				case 18:
				productionResource = (ResourceType)_input.ReadUint();
				break;
				case 19:
				productionResourcePerSec = _input.ReadFloat();
				break;
				case 20:
				productionResourceCap = _input.ReadIntZ();
				break;
				case 21:
				maxTitanLevel = _input.ReadIntZ();
				break;
				case 22:
				sprites_id = (_input.ReadStrings());
				break;
				case 23:
				depthOffset = _input.ReadFloat();
				break;
				case 24:
				turningSpeed = _input.ReadFloat();
				break;
				case 25:
				defensivePower = _input.ReadFloat();
				break;
				case 26:
				banner_id = (_input.ReadString());
				break;
				case 27:
				requiresBuilder = _input.ReadUint();
				break;
				case 28:
				providesBuilder = _input.ReadUint();
				break;
				case 29:
				fxGroup_id = (_input.ReadString());
				break;
				case 30:
				// BuildingCharge.ReadAndCreate is passed in to create each array element as it is
				// read, and the decoded array replaces the initial empty one.
				charges = (BuildingCharge[])(_input.ReadObjects(typeof(BuildingCharge), BuildingCharge.ReadAndCreate));
				break;

				case 32:
				type = (BuildingType)_input.ReadUint();
				break;
				case 33:
				titanBattleTroopChargeTime = _input.ReadFloat();
				break;
				case 34:
				portraitZoom = _input.ReadFloat();
				break;
				case 35:
				portraitYOffset = _input.ReadFloat();
				break;
				case 36:
				mithrilUpgradeData_id = (_input.ReadStrings());
				break;

				default:
				_input.Skip();
				break;
			}

        }

        /// <summary>
        /// A reader that sees no key for a field keeps that field's initializer, which is why
        /// fields left at their initial values can be omitted.
        /// </summary>
        public override void Write(raksha.ProtoOutput _output)
        {
            if (_wbase)
            {
                base.Write(_output);
                return;
            }

            _output.Write(1,  id);
			// With the flag set, the nested Write(this) call runs base.Write, so key 2 carries
			// only the EntityTemplate fields. Clearing it afterwards lets later Write and ReadKey
			// calls on this object use this class's keys again.
			_wbase = true;
			_output.Write(2,  this);
			_wbase = false;
            // Signed ints use WriteZ to match ReadIntZ in ReadKey. For example, a width of 0 is
            // not written at all and reads back as 0.
            if (defensiveValue != 0) { _output.WriteZ(3,  defensiveValue); }
            if (width != 0) { _output.WriteZ(4,  width); }
            if (height != 0) { _output.WriteZ(5,  height); }
            {if (goldStorage != 0) { _output.WriteZ(7,  goldStorage); }}
            {if (mana != 0) { _output.WriteZ(11,  mana); }}
            if (!string.IsNullOrEmpty(shopCategory_id)) { _output.Write(13,  shopCategory_id); }
            if (!string.IsNullOrEmpty(uiImage_id)) { _output.Write(14,  uiImage_id); }
            if (!string.IsNullOrEmpty(providesTroop_id)) { _output.Write(16,  providesTroop_id); }
            // Enums are sent as their uint value and skipped at their NA or undefined member,
            // mirroring the casts in ReadKey.
            if (productionResource != ResourceType.NA) { _output.Write(18,  (uint) productionResource); }
            if (productionResourcePerSec != 0) { _output.Write(19, productionResourcePerSec); }
            if (productionResourceCap != 0) { _output.WriteZ(20,  productionResourceCap); }
            if (maxTitanLevel != 0) { _output.WriteZ(21,  maxTitanLevel); }
            // sprites_id is written with no check, so key 22 appears even when the array is empty;
            // mithrilUpgradeData_id at key 36 is handled the same way.
            _output.Write(22,  sprites_id);
            if (depthOffset != -1f) { _output.Write(23, depthOffset); }
            if (turningSpeed != 0) { _output.Write(24, turningSpeed); }
            if (defensivePower != 0) { _output.Write(25, defensivePower); }
            if (!string.IsNullOrEmpty(banner_id)) { _output.Write(26,  banner_id); }
            if (requiresBuilder != 1) { _output.Write(27,  requiresBuilder); }
            if (providesBuilder != 0) { _output.Write(28,  providesBuilder); }
            if (!string.IsNullOrEmpty(fxGroup_id)) { _output.Write(29,  fxGroup_id); }
            // The charges array is written whenever the reference is non-null, including when it
            // is still the initial empty array.
            if (charges != null) { _output.Write(30,  (raksha.ProtoItem[])charges); }
            if (type != BuildingType.UndefinedBuildingType) { _output.Write(32,  (uint) type); }
            if (titanBattleTroopChargeTime != 0) { _output.Write(33, titanBattleTroopChargeTime); }
            if (portraitZoom != 0) { _output.Write(34, portraitZoom); }
            if (portraitYOffset != 0) { _output.Write(35, portraitYOffset); }
            _output.Write(36,  mithrilUpgradeData_id);
        }
    }
}
