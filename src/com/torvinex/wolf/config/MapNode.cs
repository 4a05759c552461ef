/*
 * Places a map node by a prefab id and a Vector2f position and serializes both under keys 1 and 2.
 * The prefab id becomes a UnityAsset only when prefab is read, through
 * GameConfig.GetUnityAssetById, and the result is cached.
 */
namespace com.torvinex.wolf.config {
    using raksha;
    using System.ComponentModel;

    public class MapNode : RakshaItem {
        private UnityAsset _prefab;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string prefab_id = string.Empty;
        [System.ComponentModel.DefaultValueAttribute((object) null)]
        public Vector2f position;

        public MapNode() {
        }

        public MapNode(RakshaRoot root) : base(root) {
        }

        [JsonFx.Json.JsonIgnore]
        public UnityAsset prefab {
            // Retries the lookup on each read while the result is null. Once an asset is found it
            // stays cached, whatever later happens to prefab_id.
            get {
                if (((_prefab == null) && !string.IsNullOrEmpty(this.prefab_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _prefab = config.GetUnityAssetById(this.prefab_id);
                    }
                }
                return _prefab;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.prefab_id = _input.ReadString();
                    break;
                case 2:
                    this.position = ((Vector2f) _input.ReadObject(typeof(Vector2f)));
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (!string.IsNullOrEmpty(this.prefab_id)) {
                _output.Write(1, this.prefab_id);
            }
            // A null position writes no key 2, and a read without key 2 leaves position null, so
            // callers must handle a node with no position.
            if ((this.position != null)) {
                _output.Write(2, this.position);
            }
        }
    }
}
