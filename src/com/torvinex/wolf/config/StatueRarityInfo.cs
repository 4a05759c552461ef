/*
 * Describes how one statue rarity is shown: a name, a color string, and a base image resolved from
 * baseImage_id through GetUnityAssetById. The fields map to keys 1 to 3 in ReadKey and Write.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class StatueRarityInfo : RakshaItem
    {
        [DefaultValue("")]
        public string name = string.Empty;
        [DefaultValue("")]
        public string color = string.Empty;
        protected UnityAsset _baseImage;
        [DefaultValue("")]
        public string baseImage_id = string.Empty;
        [JsonIgnore]
        public UnityAsset baseImage
        {
            get {
                // The lookup runs only when nothing is cached and an id is set. A missing
                // GameConfig or a null lookup result leaves the cache null for a later retry.
                if ((_baseImage == null) && (!string.IsNullOrEmpty(baseImage_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _baseImage = cfg.GetUnityAssetById(baseImage_id);
                    }
                }
                return _baseImage;
            }
        }

        public StatueRarityInfo() {
        }

        public StatueRarityInfo(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                name = _input.ReadString();
                break;
            case 2:
                color = _input.ReadString();
                break;
            case 3:
                baseImage_id = _input.ReadString();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            // name is written unless it equals the empty string, while color and baseImage_id are
            // checked with IsNullOrEmpty instead.
            if (name != string.Empty)
            {
                _output.Write(1, name);
            }
            if (!string.IsNullOrEmpty(color)) {
                _output.Write(2, color);
            }
            if (!string.IsNullOrEmpty(baseImage_id)) {
                _output.Write(3, baseImage_id);
            }
        }
    }
}
