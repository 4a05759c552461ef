/*
 * Describes a shop category with an id, a name, a UI image id, an array of ShopCategoryItem
 * entries and two boolean flags. The uiImage property resolves the image id to a ScalingSprite
 * through GameConfig on first access and caches it. Six flat keys carry the fields, and unknown
 * keys are skipped. On write, strings and the flags are left out at their defaults, and items is
 * left out only when it is null.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ShopCategory : RakshaItem {
        [DefaultValueAttribute("")]
        public string id = string.Empty;
        [DefaultValueAttribute("")]
        public string name = string.Empty;
        [DefaultValueAttribute("")]
        public string uiImage_id = string.Empty;
        /// <summary>
        /// Starts as an empty array, so a category with no key 4 lists zero items.
        /// </summary>
        public ShopCategoryItem[] items = new ShopCategoryItem[0];
        [DefaultValueAttribute(false)]
        public bool liveChestOverride;
        [DefaultValueAttribute(false)]
        public bool appendTimeLimitedBundles;
        
        /// <summary>
        /// Caches the ScalingSprite for uiImage_id. A null result is not cached, so an empty id or
        /// missing GameConfig leads to a retry on the next access.
        /// </summary>
        private ScalingSprite _uiImage;
        
        [JsonIgnore]
        public ScalingSprite uiImage {
            get {
                if ((this._uiImage == null)) {
                    if ((string.IsNullOrEmpty(this.uiImage_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._uiImage = __db.GetScalingSpriteById(this.uiImage_id);
                        }
                    }
                }
                return this._uiImage;
            }
        }
        
        public ShopCategory() {
        }
        
        public ShopCategory(RakshaRoot root) : 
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
                    this.uiImage_id = _input.ReadString();
                    break;
                }
                case 4: {
                    // Items are read with the plain type and no factory, unlike BaseReward arrays,
                    // which pass ReadAndCreate.
                    this.items = ((ShopCategoryItem[])(_input.ReadObjects(typeof(ShopCategoryItem))));
                    break;
                }
                case 5: {
                    this.liveChestOverride = _input.ReadBool();
                    break;
                }
                case 6: {
                    this.appendTimeLimitedBundles = _input.ReadBool();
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
            // name is skipped only when it equals the empty string. id and uiImage_id use
            // IsNullOrEmpty instead.
            if ((this.name != string.Empty)) {
                _output.Write(2U, this.name);
            }
            if ((string.IsNullOrEmpty(this.uiImage_id) == false)) {
                _output.Write(3U, this.uiImage_id);
            }
            if ((this.items != null)) {
                _output.Write(4U, this.items);
            }
            // Both flags default to false and are written only when true, so a category with
            // neither flag set sends no key 5 or 6.
            if ((this.liveChestOverride != false)) {
                _output.Write(5U, this.liveChestOverride);
            }
            if ((this.appendTimeLimitedBundles != false)) {
                _output.Write(6U, this.appendTimeLimitedBundles);
            }
        }
    }
}
