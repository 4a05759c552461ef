/*
 * Describes one mithril upgrade: its id, name and description strings, a highlight colour string,
 * an image id and an array of per-level data, all moved through keys 1 to 6. Each level is a
 * MithrilUpgradeDataLevel, read and written as a nested object array under key 3. The image id is
 * resolved to a UnityAsset lazily, through the GameConfig reached by GetDb, and cached in
 * _mainImage.
 */
namespace com.torvinex.wolf.config {
    using raksha;
    using System.ComponentModel;

    public class MithrilUpgradeData : RakshaItem {
        private UnityAsset _mainImage;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string id = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string hightlightColour = string.Empty;
        /// <summary>
        /// Nothing in this class checks the number of levels or indexes into them; what a position
        /// in the array means is up to the callers.
        /// </summary>
        public MithrilUpgradeDataLevel[] levels = new MithrilUpgradeDataLevel[0];
        [System.ComponentModel.DefaultValueAttribute("")]
        public string name = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string description = string.Empty;
        [System.ComponentModel.DefaultValueAttribute("")]
        public string mainImage_id = string.Empty;

        public MithrilUpgradeData() {
        }

        public MithrilUpgradeData(RakshaRoot root) : base(root) {
        }

        [JsonFx.Json.JsonIgnore]
        public UnityAsset mainImage {
            // Looks up only while nothing is cached and mainImage_id is non-empty. A null lookup
            // result is retried on the next read, and a found asset is not refreshed if the id
            // later changes.
            get {
                if (((_mainImage == null) && !string.IsNullOrEmpty(this.mainImage_id))) {
                    GameConfig config = this.GetDb<GameConfig>();
                    if ((config != null)) {
                        _mainImage = config.GetUnityAssetById(this.mainImage_id);
                    }
                }
                return _mainImage;
            }
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.id = _input.ReadString();
                    break;
                case 2:
                    this.hightlightColour = _input.ReadString();
                    break;
                case 3:
                    this.levels = ((MithrilUpgradeDataLevel[]) _input.ReadObjects(typeof(MithrilUpgradeDataLevel)));
                    break;
                case 4:
                    this.name = _input.ReadString();
                    break;
                case 5:
                    this.description = _input.ReadString();
                    break;
                case 6:
                    this.mainImage_id = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // id, hightlightColour and mainImage_id are skipped when null or empty. A reader that
            // then sees no key keeps the string.Empty initializer, so both cases come back as
            // empty.
            if (!string.IsNullOrEmpty(this.id)) {
                _output.Write(1, this.id);
            }
            if (!string.IsNullOrEmpty(this.hightlightColour)) {
                _output.Write(2, this.hightlightColour);
            }
            // A null levels array is not written, and it reads back as the empty-array
            // initializer.
            if ((this.levels != null)) {
                _output.Write(3, ((ProtoItem[]) this.levels));
            }
            if ((this.name != string.Empty)) {
                _output.Write(4, this.name);
            }
            if ((this.description != string.Empty)) {
                _output.Write(5, this.description);
            }
            if (!string.IsNullOrEmpty(this.mainImage_id)) {
                _output.Write(6, this.mainImage_id);
            }
        }
    }
}
