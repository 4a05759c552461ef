/*
 * Pairs a news feed id with two prefab ids, one for the feed and one for an alert, serialized
 * under keys 1 to 3. Each prefab id has its own cache field and a getter that turns it into a
 * UnityAsset through GameConfig on the first successful lookup. The two getters are independent,
 * so resolving one does not resolve the other.
 */
namespace com.torvinex.wolf.config {
    using JsonFx.Json;
    using raksha;
    using System.ComponentModel;

    public class NewsFeedTemplate : RakshaItem {
        /// <summary>
        /// id has no DefaultValue attribute and is always written, even when it is empty.
        /// </summary>
        public string id = string.Empty;
        private UnityAsset _feedPrefab;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string feedPrefab_id = string.Empty;
        private UnityAsset _alertPrefab;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string alertPrefab_id = string.Empty;

        public NewsFeedTemplate() {
        }

        public NewsFeedTemplate(RakshaRoot root) : base(root) {
        }

        [JsonIgnore]
        public UnityAsset feedPrefab {
            // The lookup happens only while the cache is null and feedPrefab_id is set. A missing
            // GameConfig or a null lookup result leaves the cache null, so the next read retries.
            get {
                if (((_feedPrefab == null) && !string.IsNullOrEmpty(this.feedPrefab_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _feedPrefab = config.GetUnityAssetById(this.feedPrefab_id);
                    }
                }
                return _feedPrefab;
            }
        }

        [JsonIgnore]
        public UnityAsset alertPrefab {
            // Same pattern as feedPrefab, applied to alertPrefab_id with its own _alertPrefab
            // cache.
            get {
                if (((_alertPrefab == null) && !string.IsNullOrEmpty(this.alertPrefab_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _alertPrefab = config.GetUnityAssetById(this.alertPrefab_id);
                    }
                }
                return _alertPrefab;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.id = _input.ReadString();
                    break;
                case 2:
                    this.feedPrefab_id = _input.ReadString();
                    break;
                case 3:
                    this.alertPrefab_id = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Key 1 is written unconditionally, and keys 2 and 3 only when their ids are
            // non-empty, so an item with only an id writes a single field.
            _output.Write(1, this.id);
            if (!string.IsNullOrEmpty(this.feedPrefab_id)) {
                _output.Write(2, this.feedPrefab_id);
            }
            if (!string.IsNullOrEmpty(this.alertPrefab_id)) {
                _output.Write(3, this.alertPrefab_id);
            }
        }
    }
}
