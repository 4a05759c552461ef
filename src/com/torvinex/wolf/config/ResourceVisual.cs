/*
 * Describes how a resource looks, with an id, a name, and the ids of an icon, an image and a
 * tutorial slide. Three lazy properties resolve those ids through GameConfig on first access: two
 * to UnityAssets and one to a TutorialSlide. Each property caches its own result. Only the id and
 * name strings are serialized, as flat keys 1 to 5.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ResourceVisual : RakshaItem {
        /// <summary>
        /// Unlike the other fields, id has no DefaultValue attribute, and Write always sends it,
        /// even when empty.
        /// </summary>
        public string id = string.Empty;
        [DefaultValueAttribute("")]
        public string name = string.Empty;
        [DefaultValueAttribute("")]
        public string icon_id = string.Empty;
        [DefaultValueAttribute("")]
        public string image_id = string.Empty;
        [DefaultValueAttribute("")]
        public string tutorialSlide_id = string.Empty;
        
        /// <summary>
        /// Separate caches for the three lookups. Each getter fills only its own field, so one
        /// resolved asset does not imply the others are.
        /// </summary>
        private UnityAsset _icon;
        private UnityAsset _image;
        private TutorialSlide _tutorialSlide;
        
        [JsonIgnore]
        public UnityAsset icon {
            // Resolves icon_id on first use. An empty id or a missing GameConfig returns null
            // without caching, so later reads retry.
            get {
                if ((this._icon == null)) {
                    if ((string.IsNullOrEmpty(this.icon_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._icon = __db.GetUnityAssetById(this.icon_id);
                        }
                    }
                }
                return this._icon;
            }
        }
        [JsonIgnore]
        public UnityAsset image {
            // Works like icon but reads image_id. Both ids go through the same GetUnityAssetById
            // lookup.
            get {
                if ((this._image == null)) {
                    if ((string.IsNullOrEmpty(this.image_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._image = __db.GetUnityAssetById(this.image_id);
                        }
                    }
                }
                return this._image;
            }
        }
        [JsonIgnore]
        public TutorialSlide tutorialSlide {
            // Uses GetTutorialSlideById, the one lookup here that returns a TutorialSlide instead
            // of a UnityAsset.
            get {
                if ((this._tutorialSlide == null)) {
                    if ((string.IsNullOrEmpty(this.tutorialSlide_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._tutorialSlide = __db.GetTutorialSlideById(this.tutorialSlide_id);
                        }
                    }
                }
                return this._tutorialSlide;
            }
        }
        
        public ResourceVisual() {
        }
        
        public ResourceVisual(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.id = _input.ReadString();
                    break;
                }
                case 2: {
                    this.name = _input.ReadString();
                    break;
                }
                case 3: {
                    this.icon_id = _input.ReadString();
                    break;
                }
                case 4: {
                    this.image_id = _input.ReadString();
                    break;
                }
                case 5: {
                    this.tutorialSlide_id = _input.ReadString();
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            // id goes out first with no default check. The other four strings follow only when
            // they hold a value.
            _output.Write(1U, this.id);
            // name is skipped only when it equals the empty string. The three ids use
            // IsNullOrEmpty instead.
            if ((this.name != string.Empty)) {
                _output.Write(2U, this.name);
            }
            if ((string.IsNullOrEmpty(this.icon_id) == false)) {
                _output.Write(3U, this.icon_id);
            }
            if ((string.IsNullOrEmpty(this.image_id) == false)) {
                _output.Write(4U, this.image_id);
            }
            if ((string.IsNullOrEmpty(this.tutorialSlide_id) == false)) {
                _output.Write(5U, this.tutorialSlide_id);
            }
        }
    }
}
