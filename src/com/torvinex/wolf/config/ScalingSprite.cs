/*
 * Holds a sprite asset id and an optional Bounds object under its own id. The sprite property
 * resolves the asset id to a UnityAsset through GameConfig on first access and caches it. Three
 * flat keys carry id, sprite_id and bounds, each only when it is set.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ScalingSprite : RakshaItem {
        [DefaultValueAttribute("")]
        public string id = string.Empty;
        [DefaultValueAttribute("")]
        public string sprite_id = string.Empty;
        [DefaultValueAttribute(null)]
        public Bounds bounds;
        
        /// <summary>
        /// Caches the UnityAsset for sprite_id. It is not serialized and is filled only after a
        /// nonempty id finds a GameConfig.
        /// </summary>
        private UnityAsset _sprite;
        
        [JsonIgnore]
        public UnityAsset sprite {
            get {
                if ((this._sprite == null)) {
                    if ((string.IsNullOrEmpty(this.sprite_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._sprite = __db.GetUnityAssetById(this.sprite_id);
                        }
                    }
                }
                return this._sprite;
            }
        }
        
        public ScalingSprite() {
        }
        
        public ScalingSprite(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.id = _input.ReadString();
                    break;
                }
                case 2: {
                    this.sprite_id = _input.ReadString();
                    break;
                }
                case 3: {
                    // bounds is read as a nested Bounds object, whose keys restart inside it.
                    this.bounds = ((Bounds)(_input.ReadObject(typeof(Bounds))));
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            if ((string.IsNullOrEmpty(this.id) == false)) {
                _output.Write(1U, this.id);
            }
            if ((string.IsNullOrEmpty(this.sprite_id) == false)) {
                _output.Write(2U, this.sprite_id);
            }
            // A null bounds writes nothing, so the field reads back as null, its declared default.
            if ((this.bounds != null)) {
                _output.Write(3U, this.bounds);
            }
        }
    }
}
