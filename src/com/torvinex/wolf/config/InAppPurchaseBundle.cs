/*
 * Describes a purchasable bundle: display texts, three tint colour strings, and string ids that
 * resolve lazily through GameConfig to an SKU, a requirement, sprites, a shop prefab and the
 * bundle's item list. ReadKey maps keys 1 to 9 and 16 to 22 onto fields and skips unknown keys.
 * Write emits the same keys and omits most fields when they hold their initial value. Each
 * resolved object is cached per instance, and lookups repeat only while they keep returning null.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseBundle : RakshaItem
    {
        public InAppPurchaseBundle()
        {
        }


        public InAppPurchaseBundle(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string id = string.Empty;

        [DefaultValue("")]
        public string description = string.Empty;

        /// <summary>
        /// Names an InAppPurchaseSku; while it is empty, sku stays null and no lookup is made.
        /// </summary>
        [DefaultValue("")]
        public string sku_id = string.Empty;

        [JsonIgnore]
        public InAppPurchaseSku sku {
            // Looks up the SKU only when nothing is cached, sku_id is non-empty and GameConfig is
            // present. A null result is retried on the next access. After a hit, later edits to
            // sku_id are not reflected.
            get {
                if( _sku == null && string.IsNullOrEmpty( sku_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _sku = gameConfig.GetInAppPurchaseSkuById( sku_id );
                    }
                }
                
                return _sku; 
            } 
        }
        private InAppPurchaseSku _sku;

        [DefaultValue("")]
        public string requirement_id = string.Empty;

        [JsonIgnore]
        public RequirementTemplate requirement {
            get {
                if( _requirement == null && string.IsNullOrEmpty( requirement_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _requirement = gameConfig.GetRequirementById( requirement_id );
                    }
                }
                
                return _requirement; 
            } 
        }
        private RequirementTemplate _requirement;

        [DefaultValue("")]
        public string uiImage_id = string.Empty;

        /// <summary>
        /// Uses GetScalingSpriteById and follows the same cache-and-retry rule as sku.
        /// buttonPortrait below works the same way.
        /// </summary>
        [JsonIgnore]
        public ScalingSprite uiImage {
            get {
                if( _uiImage == null && string.IsNullOrEmpty( uiImage_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _uiImage = gameConfig.GetScalingSpriteById( uiImage_id );
                    }
                }
                
                return _uiImage; 
            } 
        }
        private ScalingSprite _uiImage;

        [DefaultValue("")]
        public string infoDescription = string.Empty;

        [DefaultValue("")]
        public string shopPrefab_id = string.Empty;

        [JsonIgnore]
        public UnityAsset shopPrefab {
            get {
                if( _shopPrefab == null && string.IsNullOrEmpty( shopPrefab_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _shopPrefab = gameConfig.GetUnityAssetById( shopPrefab_id );
                    }
                }
                
                return _shopPrefab; 
            } 
        }
        private UnityAsset _shopPrefab;

        [DefaultValue("")]
        public string buttonPortrait_id = string.Empty;

        [JsonIgnore]
        public ScalingSprite buttonPortrait {
            get {
                if( _buttonPortrait == null && string.IsNullOrEmpty( buttonPortrait_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _buttonPortrait = gameConfig.GetScalingSpriteById( buttonPortrait_id );
                    }
                }
                
                return _buttonPortrait; 
            } 
        }
        private ScalingSprite _buttonPortrait;

        /// <summary>
        /// Has no DefaultValue attribute. The array starts empty rather than null, and Write sends
        /// it as key 9 without any check.
        /// </summary>
        public string[] items_id = new string[0];

        [JsonIgnore]
        public InAppPurchaseBundleItem[] items {
            // Unlike the single-id getters, this one has no emptiness check. With an empty
            // items_id the list lookup still runs, and any non-null array it returns is cached, so
            // later edits to items_id are not picked up.
            get {
                if( _items == null ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _items = gameConfig.GetInAppPurchaseBundleItemsList( items_id );
                    }
                }
                
                return _items; 
            } 
        }
        private InAppPurchaseBundleItem[] _items;

        [DefaultValue("")]
        public string dividerText = string.Empty;

        [DefaultValue("")]
        public string tipText = string.Empty;

        [DefaultValue("")]
        public string bundleName = string.Empty;

        [DefaultValue("")]
        public string calloutText = string.Empty;

        /// <summary>
        /// The three tint strings start at fixed values and are written only when they differ from
        /// them. The test is an exact string comparison, so a value differing only in letter case
        /// counts as changed and is written.
        /// </summary>
        [DefaultValue("A2190B51")]
        public string bgFillTintColour = "A2190B51";

        [DefaultValue("7802AAD6")]
        public string bgShineTintColour = "7802AAD6";

        [DefaultValue("6C003344")]
        public string bgGradientTintColour = "6C003344";


        
        /// <summary>
        /// Keys 10 to 15 have no case here and are skipped like any unknown key.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    id = _input.ReadString();
                    break;
                case 2:
                    description = _input.ReadString();
                    break;
                case 3:
                    sku_id = _input.ReadString();
                    break;
                case 4:
                    requirement_id = _input.ReadString();
                    break;
                case 5:
                    uiImage_id = _input.ReadString();
                    break;
                case 6:
                    infoDescription = _input.ReadString();
                    break;
                case 7:
                    shopPrefab_id = _input.ReadString();
                    break;
                case 8:
                    buttonPortrait_id = _input.ReadString();
                    break;
                case 9:
                    // The assignment replaces whatever array items_id held before.
                    items_id = _input.ReadStrings();
                    break;
                case 16:
                    dividerText = _input.ReadString();
                    break;
                case 17:
                    tipText = _input.ReadString();
                    break;
                case 18:
                    bundleName = _input.ReadString();
                    break;
                case 19:
                    calloutText = _input.ReadString();
                    break;
                case 20:
                    bgFillTintColour = _input.ReadString();
                    break;
                case 21:
                    bgShineTintColour = _input.ReadString();
                    break;
                case 22:
                    bgGradientTintColour = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        /// <summary>
        /// Id fields are guarded with IsNullOrEmpty, while the free-text fields are compared with
        /// string.Empty. For example, bundleName "Starter" writes key 18, and an empty bundleName
        /// writes nothing.
        /// </summary>
        public override void Write(ProtoOutput _output) {
            if (string.IsNullOrEmpty(id) == false) {
                _output.Write(1, id);
            }

            if (description != string.Empty) {
                _output.Write(2, description);
            }

            if (string.IsNullOrEmpty(sku_id) == false) {
                _output.Write(3, sku_id);
            }

            if (string.IsNullOrEmpty(requirement_id) == false) {
                _output.Write(4, requirement_id);
            }

            if (string.IsNullOrEmpty(uiImage_id) == false) {
                _output.Write(5, uiImage_id);
            }

            if (infoDescription != string.Empty) {
                _output.Write(6, infoDescription);
            }

            if (string.IsNullOrEmpty(shopPrefab_id) == false) {
                _output.Write(7, shopPrefab_id);
            }

            if (string.IsNullOrEmpty(buttonPortrait_id) == false) {
                _output.Write(8, buttonPortrait_id);
            }

            // Called even when items_id is empty, unlike the guarded fields around it.
            _output.Write(9, items_id);
            if (dividerText != string.Empty) {
                _output.Write(16, dividerText);
            }

            if (tipText != string.Empty) {
                _output.Write(17, tipText);
            }

            if (bundleName != string.Empty) {
                _output.Write(18, bundleName);
            }

            if (calloutText != string.Empty) {
                _output.Write(19, calloutText);
            }

            // Compared with the same literal used to initialise the field, so an untouched colour
            // is never written.
            if (bgFillTintColour != "A2190B51") {
                _output.Write(20, bgFillTintColour);
            }

            if (bgShineTintColour != "7802AAD6") {
                _output.Write(21, bgShineTintColour);
            }

            if (bgGradientTintColour != "6C003344") {
                _output.Write(22, bgGradientTintColour);
            }
        }
    }
}
