/*
 * Describes one entry of a shop category as a set of string ids that point at other config
 * objects: a building, a resource bundle, a shop chest, an in-app purchase timeline, an in-app
 * purchase bundle and a requirement. It also carries two flags. Each id is kept as plain
 * serialized data, and a matching JsonIgnore property turns it into the object on first read by
 * asking the GameConfig from GetDb, then caching the result. ReadKey and Write map the same fields
 * to the same numeric keys. Write emits only fields that differ from their defaults.
 */
using UnityEngine;
using System.Linq;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class ShopCategoryItem : RakshaItem
    {
        /// <summary>
        /// Cache for the building property; it stays null until building_id resolves to a non-null
        /// result.
        /// </summary>
        protected BuildingTemplate _building;
        [DefaultValue("")]
        public string building_id = string.Empty;
        /// <summary>
        /// Excluded from JSON so only building_id is serialized; the object is rebuilt from the id
        /// on access.
        /// </summary>
        [JsonIgnore]
        public BuildingTemplate building {
            get {
                // The lookup runs only while nothing is cached and an id is set. If GetDb yields
                // no GameConfig, or the lookup returns null, the cache stays null and the next
                // access tries again. Once an object is cached, later changes to building_id are
                // not picked up.
                if ((_building == null) && (!string.IsNullOrEmpty(building_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _building = cfg.GetBuildingById(building_id);
                    }
                }
                return _building;
            }
        }

        /// <summary>
        /// Same lazy pattern as building: resourceBundle_id is the serialized source and this field
        /// is the cache.
        /// </summary>
        protected ResourceBundle _resourceBundle;
        [DefaultValue("")]
        public string resourceBundle_id = string.Empty;
        [JsonIgnore]
        public ResourceBundle resourceBundle {
            get {
                if ((_resourceBundle == null) && (!string.IsNullOrEmpty(resourceBundle_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _resourceBundle = cfg.GetResourceBundleById(resourceBundle_id);
                    }
                }
                return _resourceBundle;
            }
        }

        /// <summary>
        /// chest turns chest_id into a ShopChestItem through GetShopChestById.
        /// </summary>
        protected ShopChestItem _chest;
        [DefaultValue("")]
        public string chest_id = string.Empty;
        [JsonIgnore]
        public ShopChestItem chest {
            get {
                if ((_chest == null) && (!string.IsNullOrEmpty(chest_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _chest = cfg.GetShopChestById(chest_id);
                    }
                }
                return _chest;
            }
        }
        /// <summary>
        /// Only true is written, under key 4; false is omitted and is restored by this initializer
        /// on read.
        /// </summary>
        [DefaultValue(false)]
        public bool scaleToFit = false;

        protected InAppPurchaseTimeline _inAppPurchaseTimeline;
        [DefaultValue("")]
        public string inAppPurchaseTimeline_id = string.Empty;
        [JsonIgnore]
        public InAppPurchaseTimeline inAppPurchaseTimeline {
            get {
                // Resolved with GetInAppPurchaseBundleTimelineById, a different lookup from the
                // GetInAppPurchaseBundleById call used by inAppPurchaseBundle below.
                if ((_inAppPurchaseTimeline == null) && (!string.IsNullOrEmpty(inAppPurchaseTimeline_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _inAppPurchaseTimeline = cfg.GetInAppPurchaseBundleTimelineById(inAppPurchaseTimeline_id);
                    }
                }
                return _inAppPurchaseTimeline;
            }
        }

        protected InAppPurchaseBundle _inAppPurchaseBundle;
        [DefaultValue("")]
        public string inAppPurchaseBundle_id = string.Empty;
        [JsonIgnore]
        public InAppPurchaseBundle inAppPurchaseBundle {
            get {
                if ((_inAppPurchaseBundle == null) && (!string.IsNullOrEmpty(inAppPurchaseBundle_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _inAppPurchaseBundle = cfg.GetInAppPurchaseBundleById(inAppPurchaseBundle_id);
                    }
                }
                return _inAppPurchaseBundle;
            }
        }

        protected RequirementTemplate _requirement;
        [DefaultValue("")]
        public string requirement_id = string.Empty;
        [JsonIgnore]
        public RequirementTemplate requirement {
            get {
                if ((_requirement == null) && (!string.IsNullOrEmpty(requirement_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _requirement = cfg.GetRequirementById(requirement_id);
                    }
                }
                return _requirement;
            }
        }
        /// <summary>
        /// Stored under key 100, apart from the 1 to 7 range used by the other fields.
        /// </summary>
        [DefaultValue(false)]
        public bool debug = false;

        public ShopCategoryItem() {
        }

        public ShopCategoryItem(RakshaRoot root) : base(root) {
        }
        /// <summary>
        /// Called once per key found in the input; each case reads its field with the same value
        /// type that Write uses for it. Unknown keys, for example 8, are skipped with Skip so the
        /// rest of the item still loads.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                building_id = _input.ReadString();
                break;
            case 2:
                resourceBundle_id = _input.ReadString();
                break;
            case 3:
                chest_id = _input.ReadString();
                break;
            case 4:
                scaleToFit = _input.ReadBool();
                break;
            case 5:
                inAppPurchaseTimeline_id = _input.ReadString();
                break;
            case 6:
                inAppPurchaseBundle_id = _input.ReadString();
                break;
            case 7:
                requirement_id = _input.ReadString();
                break;
            case 100:
                debug = _input.ReadBool();
                break;
            default:
                _input.Skip();
                break;
            }
        }

        /// <summary>
        /// Writes each field under the key ReadKey expects, skipping empty ids and false flags.
        /// Example: an item with only chest_id set and scaleToFit true writes key 3 and key 4 and
        /// nothing else; on read, every other field keeps its initializer.
        /// </summary>
        public override void Write(ProtoOutput _output) {
            if (!string.IsNullOrEmpty(building_id)) {
                _output.Write(1, building_id);
            }
            if (!string.IsNullOrEmpty(resourceBundle_id)) {
                _output.Write(2, resourceBundle_id);
            }
            if (!string.IsNullOrEmpty(chest_id)) {
                _output.Write(3, chest_id);
            }
            if (scaleToFit) {
                _output.Write(4, scaleToFit);
            }
            if (!string.IsNullOrEmpty(inAppPurchaseTimeline_id)) {
                _output.Write(5, inAppPurchaseTimeline_id);
            }
            if (!string.IsNullOrEmpty(inAppPurchaseBundle_id)) {
                _output.Write(6, inAppPurchaseBundle_id);
            }
            if (!string.IsNullOrEmpty(requirement_id)) {
                _output.Write(7, requirement_id);
            }
            if (debug) {
                _output.Write(100, debug);
            }
        }

    }
}
