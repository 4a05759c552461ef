/*
 * Describes a selectable language: an id, a sort order, and ids for a select icon, a custom logo
 * and a replacement font. Each of those ids resolves lazily to a UnityAsset through GameConfig and
 * is cached. ReadKey reads keys 1 to 5 and skips the rest. Write always emits the id and omits the
 * other fields when they hold their initial values.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class LanguageAsset : RakshaItem
    {
        public LanguageAsset()
        {
        }


        public LanguageAsset(RakshaRoot root) : base(root) { }

        /// <summary>
        /// Has no DefaultValue attribute, which matches Write: key 1 is emitted unconditionally,
        /// even when the id is empty.
        /// </summary>
        public string id = string.Empty;

        /// <summary>
        /// Key 2; zero is omitted on write and reads back as zero.
        /// </summary>
        [DefaultValue(0L)]
        public uint sortOrder = 0U;

        [DefaultValue("")]
        public string selectIcon_id = string.Empty;

        [JsonIgnore]
        public UnityAsset selectIcon {
            get {
                // Looks up the asset only when nothing is cached and selectIcon_id is non-empty. A
                // null result from GetUnityAssetById is not cached, so the lookup repeats on the
                // next access.
                if( _selectIcon == null && string.IsNullOrEmpty( selectIcon_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _selectIcon = gameConfig.GetUnityAssetById( selectIcon_id );
                    }
                }
                
                return _selectIcon; 
            } 
        }
        private UnityAsset _selectIcon;

        [DefaultValue("")]
        public string customLogo_id = string.Empty;

        [JsonIgnore]
        public UnityAsset customLogo {
            get {
                if( _customLogo == null && string.IsNullOrEmpty( customLogo_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _customLogo = gameConfig.GetUnityAssetById( customLogo_id );
                    }
                }
                
                return _customLogo; 
            } 
        }
        private UnityAsset _customLogo;

        [DefaultValue("")]
        public string replacementFont_id = string.Empty;

        /// <summary>
        /// A language without its own font leaves replacementFont_id empty, and this getter then
        /// returns null.
        /// </summary>
        [JsonIgnore]
        public UnityAsset replacementFont {
            get {
                if( _replacementFont == null && string.IsNullOrEmpty( replacementFont_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _replacementFont = gameConfig.GetUnityAssetById( replacementFont_id );
                    }
                }
                
                return _replacementFont; 
            } 
        }
        private UnityAsset _replacementFont;


        
        /// <summary>
        /// Keys may arrive in any order; a repeated key overwrites the value read earlier.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    id = _input.ReadString();
                    break;
                case 2:
                    sortOrder = _input.ReadUint();
                    break;
                case 3:
                    selectIcon_id = _input.ReadString();
                    break;
                case 4:
                    customLogo_id = _input.ReadString();
                    break;
                case 5:
                    replacementFont_id = _input.ReadString();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Unlike the guarded writes below, the id is written even when it is empty.
            _output.Write(1, id);
            if (sortOrder != 0) {
                _output.Write(2, sortOrder);
            }

            if (string.IsNullOrEmpty(selectIcon_id) == false) {
                _output.Write(3, selectIcon_id);
            }

            if (string.IsNullOrEmpty(customLogo_id) == false) {
                _output.Write(4, customLogo_id);
            }

            if (string.IsNullOrEmpty(replacementFont_id) == false) {
                _output.Write(5, replacementFont_id);
            }
        }
    }
}
