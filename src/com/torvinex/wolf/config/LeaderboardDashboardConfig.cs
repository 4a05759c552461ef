/*
 * Holds the settings for one leaderboard dashboard entry and moves them to and from a keyed binary
 * stream. ReadKey fills one field per numbered key, and Write emits the same keys back. The prefab
 * is stored as an id string and becomes a UnityAsset only when DashboardItemPrefab is first read,
 * through the GameConfig found with GetDb. Write leaves out fields at their default, so omitted
 * fields come back at those defaults only when a fresh instance is the read target.
 */
namespace com.torvinex.wolf.config {
    using com.torvinex.wolf.config;
    using raksha;
    using System.ComponentModel;

    public class LeaderboardDashboardConfig : RakshaItem {
        public LeaderboardType type;
        [System.ComponentModel.DefaultValueAttribute((int) 0)]
        public int numberOfEntries;
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool showMyPosition;
        private UnityAsset _DashboardItemPrefab;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string DashboardItemPrefab_id = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string title = string.Empty;
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool enabled;

        public LeaderboardDashboardConfig() {
        }

        public LeaderboardDashboardConfig(RakshaRoot root) : base(root) {
        }

        [JsonFx.Json.JsonIgnore]
        public UnityAsset DashboardItemPrefab {
            // Resolves lazily and caches the result. The lookup runs only while the cache is null
            // and the id is non-empty, so a missing GameConfig or a null result from
            // GetUnityAssetById is retried on the next read. Once an asset is found it is kept,
            // even if DashboardItemPrefab_id is changed later.
            get {
                if (((_DashboardItemPrefab == null) && !string.IsNullOrEmpty(this.DashboardItemPrefab_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _DashboardItemPrefab = config.GetUnityAssetById(this.DashboardItemPrefab_id);
                    }
                }
                return _DashboardItemPrefab;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    // The enum travels as an unsigned number and is cast through int, mirroring
                    // the cast in Write. A number that matches no LeaderboardType member is still
                    // stored as it is.
                    this.type = ((LeaderboardType) (int) _input.ReadUint());
                    break;
                case 2:
                    this.numberOfEntries = _input.ReadIntZ();
                    break;
                case 3:
                    this.showMyPosition = _input.ReadBool();
                    break;
                case 4:
                    this.DashboardItemPrefab_id = _input.ReadString();
                    break;
                case 5:
                    this.title = _input.ReadString();
                    break;
                case 6:
                    this.enabled = _input.ReadBool();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Unlike the other fields, type is written even at its zero value, so key 1 is present
            // in every output.
            _output.Write(1, ((uint) (int) this.type));
            if ((this.numberOfEntries != 0)) {
                // WriteZ here pairs with ReadIntZ at key 2, and the two must stay matched for the
                // count to read back correctly.
                _output.WriteZ(2, this.numberOfEntries);
            }
            if (this.showMyPosition) {
                _output.Write(3, this.showMyPosition);
            }
            if (!string.IsNullOrEmpty(this.DashboardItemPrefab_id)) {
                _output.Write(4, this.DashboardItemPrefab_id);
            }
            if ((title != string.Empty)) {
                _output.Write(5, this.title);
            }
            if (this.enabled) {
                _output.Write(6, this.enabled);
            }
        }
    }
}
