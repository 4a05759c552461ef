/*
 * Links a resource type to a UI sprite, stored as an asset id. The uiSprite property resolves that
 * id to a UnityAsset through GameConfig on first access and caches it. Only the type and the id
 * are serialized, as keys 1 and 2.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ResourceAsset : RakshaItem {
        [DefaultValueAttribute(ResourceType.NA)]
        public ResourceType type;
        [DefaultValueAttribute("")]
        public string uiSprite_id = string.Empty;
        
        /// <summary>
        /// Caches the resolved sprite. It is not serialized, and it stays null while the id is
        /// empty or no GameConfig is reachable.
        /// </summary>
        private UnityAsset _uiSprite;
        
        [JsonIgnore]
        public UnityAsset uiSprite {
            get {
                // The id check comes before the GameConfig lookup, so an empty id never reaches
                // GetUnityAssetById. If the lookup returns null, the next access tries again.
                if ((this._uiSprite == null)) {
                    if ((string.IsNullOrEmpty(this.uiSprite_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._uiSprite = __db.GetUnityAssetById(this.uiSprite_id);
                        }
                    }
                }
                return this._uiSprite;
            }
        }
        
        public ResourceAsset() {
        }
        
        public ResourceAsset(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.type = ((ResourceType)(((int)(_input.ReadUint()))));
                    break;
                }
                case 2: {
                    // Reading a new id does not clear a sprite already cached, so uiSprite keeps
                    // returning the earlier asset.
                    this.uiSprite_id = _input.ReadString();
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            if ((this.type != ResourceType.NA)) {
                _output.Write(1U, ((uint)(this.type)));
            }
            // A null or empty id is omitted. A reader that meets no key 2 keeps uiSprite_id at its
            // initial empty string.
            if ((string.IsNullOrEmpty(this.uiSprite_id) == false)) {
                _output.Write(2U, this.uiSprite_id);
            }
        }
    }
}
