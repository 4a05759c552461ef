/*
 * Describes one relic: its id, category, display texts, sort position, images, schedule and
 * building. Ids are kept as strings and other values as plain fields. Lookup properties turn the
 * category, image and building ids into config objects through the GameConfig from GetDb, caching
 * the first non-null result. ReadKey fills fields from keys 1 to 10 and skips any other key. Write
 * emits the same keys, omitting empty ids, empty texts and a zero sort order, so values left at
 * their defaults come back from the field initialisers when the data is read into a new object.
 */
using com.torvinex.wolf.client;
using JsonFx.Json;
using raksha;
using System;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    /// <summary>Relics</summary>
    public class RelicData : RakshaItem
    {

        /// <summary>Unique identifier for this item</summary>
        [DefaultValue("")]
        public String id = string.Empty;

        /// <summary>Which category the relic is in</summary>
        [DefaultValue("")]
        public String relicType_id = string.Empty;
        /// <summary>
        /// Cached category. It is filled on first access when relicType_id is non-empty and a
        /// GameConfig is reachable, and it is not refreshed if relicType_id changes later.
        /// </summary>
        private RelicTypeData _relicType;
        [JsonIgnore()]
        public RelicTypeData relicType {
            get {
                if (_relicType == null && !string.IsNullOrEmpty(relicType_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_relicType = _db.GetRelicTypeById (relicType_id);}
                }
                return _relicType;
            }
        }

        /// <summary>Relic name</summary>
        [DefaultValue("")]
        public String name = string.Empty;

        /// <summary>Description</summary>
        [DefaultValue("")]
        public String description = string.Empty;

        /// <summary>Used in the relics list when showing the order of each relic.</summary>
        [DefaultValue(0)]
        public System.UInt32 sortOrder;

        /// <summary>Resource that displays the relic image in the profile view</summary>
        [DefaultValue("")]
        public String mainImage_id = string.Empty;
        /// <summary>
        /// Profile image cache. It follows the same rule as the category, so a null lookup is tried
        /// again on the next access.
        /// </summary>
        private UnityAsset _mainImage;
        [JsonIgnore()]
        public UnityAsset mainImage {
            get {
                if (_mainImage == null && !string.IsNullOrEmpty(mainImage_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_mainImage = _db.GetUnityAssetById (mainImage_id);}
                }
                return _mainImage;
            }
        }

        /// <summary>Resource used in the relic list view to represent the relic</summary>
        [DefaultValue("")]
        public String relicListImage_id = string.Empty;
        private UnityAsset _relicListImage;
        [JsonIgnore()]
        public UnityAsset relicListImage {
            get {
                if (_relicListImage == null && !string.IsNullOrEmpty(relicListImage_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_relicListImage = _db.GetUnityAssetById (relicListImage_id);}
                }
                return _relicListImage;
            }
        }

        /// <summary>Scheduling</summary>
        public EnvironmentLong[] startDateMS = {};

        /// <summary>Additional descriptive text displayed in the UI</summary>
        [DefaultValue("")]
        public String flavour = string.Empty;

        /// <summary>
        /// Building id without a summary. The building property below resolves it through
        /// GetBuildingById, using the same cache-once rule as the other lookups.
        /// </summary>
        [DefaultValue("")]
        public String building_id = string.Empty;
        private BuildingTemplate _building;
        [JsonIgnore()]
        public BuildingTemplate building {
            get {
                if (_building == null && !string.IsNullOrEmpty(building_id)) {
                    GameConfig _db = GetDb<GameConfig> ();
                    if (_db != null) {_building = _db.GetBuildingById (building_id);}
                }
                return _building;
            }
        }
        public RelicData() {
            
        }
        
        public RelicData(RakshaRoot root) : base(root) {       
            
        }
        
        /// <summary>
        /// Keys 1 to 10 map one-to-one to the fields in declaration order. This numbering is shared
        /// with Write and must not be reordered.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    id = _input.ReadString ();
                    break;
                case 2:
                    relicType_id = _input.ReadString ();
                    break;
                case 3:
                    name = _input.ReadString ();
                    break;
                case 4:
                    description = _input.ReadString ();
                    break;
                case 5:
                    sortOrder = _input.ReadUint ();
                    break;
                case 6:
                    mainImage_id = _input.ReadString ();
                    break;
                case 7:
                    relicListImage_id = _input.ReadString ();
                    break;
                case 8:
                    // ReadObjects returns an object that must be cast to the array type. Because
                    // the result is assigned, a second key 8 in the stream replaces the first
                    // array rather than adding to it.
                    startDateMS = (EnvironmentLong[]) _input.ReadObjects (typeof (EnvironmentLong));
                    break;
                case 9:
                    flavour = _input.ReadString ();
                    break;
                case 10:
                    building_id = _input.ReadString ();
                    break;
                default:
                    _input.Skip ();
                    break;
            }
        }

        public override void Write (ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty (id))
                _output.Write (1, id);
            if (!string.IsNullOrEmpty (relicType_id))
                _output.Write (2, relicType_id);
            // The text fields are compared with string.Empty directly, while the id fields use
            // IsNullOrEmpty; in both cases an empty string is left out.
            if (name != string.Empty)
                _output.Write (3, name);
            if (description != string.Empty)
                _output.Write (4, description);
            // Zero is the declared default, so a relic with sortOrder 0 writes nothing for key 5
            // and reads back as 0.
            if (sortOrder != 0)
                _output.Write (5, sortOrder);
            if (!string.IsNullOrEmpty (mainImage_id))
                _output.Write (6, mainImage_id);
            if (!string.IsNullOrEmpty (relicListImage_id))
                _output.Write (7, relicListImage_id);
            // Only null is excluded, so an empty schedule array is still written under key 8.
            if (startDateMS != null)
                _output.Write (8, startDateMS);
            if (flavour != string.Empty)
                _output.Write (9, flavour);
            if (!string.IsNullOrEmpty (building_id))
                _output.Write (10, building_id);
        }

    }
}
