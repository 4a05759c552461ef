/*
 * Names one pattern layer by id and points to its image by an asset id, serialized under keys 1
 * and 2. The image getter turns image_id into a UnityAsset through GameConfig when first needed
 * and caches it.
 */
namespace com.torvinex.wolf.config {
    using JsonFx.Json;
    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class PatternLayer : RakshaItem {
        /// <summary>
        /// id has no DefaultValue attribute, and Write emits it unconditionally under key 1.
        /// </summary>
        public string id = string.Empty;
        private UnityAsset _image;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string image_id = string.Empty;

        public PatternLayer() {
        }

        public PatternLayer(RakshaRoot root) : base(root) {
        }

        [JsonIgnore]
        public UnityAsset image {
            // The lookup runs only when image_id is non-empty and no asset is cached. A failed
            // lookup stays null and is retried on the next access.
            get {
                if (((_image == null) && !string.IsNullOrEmpty(this.image_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _image = config.GetUnityAssetById(this.image_id);
                    }
                }
                return _image;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.id = _input.ReadString();
                    break;
                case 2:
                    this.image_id = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            _output.Write(1, this.id);
            if (!string.IsNullOrEmpty(this.image_id)) {
                _output.Write(2, this.image_id);
            }
        }
    }
}
