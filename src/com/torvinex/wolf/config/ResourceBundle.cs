/*
 * Describes a bundle of a resource type with an id, a name, a nested Resource cost, a fill
 * fraction, an absolute amount and a UI image id. Seven flat keys carry these fields, each written
 * only when it differs from its default. The uiImage property resolves the image id to a
 * ScalingSprite through GameConfig on first access and caches it. Unknown keys are skipped on
 * read.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ResourceBundle : RakshaItem {
        [DefaultValueAttribute("")]
        public string id = string.Empty;
        [DefaultValueAttribute("")]
        public string name = string.Empty;
        /// <summary>
        /// The cost is a full Resource object, with its own type and amount, and is null when
        /// absent.
        /// </summary>
        [DefaultValueAttribute(null)]
        public Resource cost;
        [DefaultValueAttribute(ResourceType.NA)]
        public ResourceType type;
        [DefaultValueAttribute(0f)]
        public float percentageFill;
        [DefaultValueAttribute(0)]
        public int absoluteAmount;
        [DefaultValueAttribute("")]
        public string uiImage_id = string.Empty;
        
        /// <summary>
        /// Caches the ScalingSprite for uiImage_id; it is filled only once a nonempty id finds a
        /// GameConfig.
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
        
        public ResourceBundle() {
        }
        
        public ResourceBundle(RakshaRoot root) : 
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
                    // The cost is read as a nested Resource through ReadObject. Inside it, the
                    // keys restart at 1 for Resource's own fields.
                    this.cost = ((Resource)(_input.ReadObject(typeof(Resource))));
                    break;
                }
                case 4: {
                    this.type = ((ResourceType)(((int)(_input.ReadUint()))));
                    break;
                }
                case 5: {
                    // percentageFill is a float sent as-is. absoluteAmount, the next key, uses the
                    // Z integer form.
                    this.percentageFill = _input.ReadFloat();
                    break;
                }
                case 6: {
                    this.absoluteAmount = _input.ReadIntZ();
                    break;
                }
                case 7: {
                    this.uiImage_id = _input.ReadString();
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            // id and uiImage_id skip both null and empty values. name is left out only when it is
            // exactly the empty string.
            if ((string.IsNullOrEmpty(this.id) == false)) {
                _output.Write(1U, this.id);
            }
            if ((this.name != string.Empty)) {
                _output.Write(2U, this.name);
            }
            // A null cost writes nothing. A reader then leaves cost null, its declared default.
            if ((this.cost != null)) {
                _output.Write(3U, this.cost);
            }
            if ((this.type != ResourceType.NA)) {
                _output.Write(4U, ((uint)(this.type)));
            }
            if ((this.percentageFill != 0f)) {
                _output.Write(5U, this.percentageFill);
            }
            // Zero is the default for absoluteAmount, so a bundle defined only by percentageFill
            // writes key 5 and no key 6.
            if ((this.absoluteAmount != 0)) {
                _output.WriteZ(6U, this.absoluteAmount);
            }
            if ((string.IsNullOrEmpty(this.uiImage_id) == false)) {
                _output.Write(7U, this.uiImage_id);
            }
        }
    }
}
