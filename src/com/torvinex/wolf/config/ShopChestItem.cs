/*
 * Describes a purchasable chest: an id, a display name, a Resource cost, a UI image reached
 * through uiImage_id, and a separate chestId string. ReadKey and Write share keys 1 to 5, and cost
 * is read and written as a nested object.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class ShopChestItem : RakshaItem
    {
        [DefaultValue("")]
        public string id = string.Empty;
        [DefaultValue("")]
        public string name = string.Empty;
        /// <summary>
        /// A nested object rather than an id; when it is null, nothing is written for key 3.
        /// </summary>
        [DefaultValue((string) null)]
		public Resource cost;
        protected ScalingSprite _uiImage;
        [DefaultValue("")]
        public string uiImage_id = string.Empty;

        /// <summary>
        /// Resolves uiImage_id through GetScalingSpriteById on first access and caches a non-null
        /// result; a null result is retried on the next access.
        /// </summary>
        [JsonIgnore]
        public ScalingSprite uiImage {
            get {
                if ((_uiImage == null) && (!string.IsNullOrEmpty(uiImage_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _uiImage = cfg.GetScalingSpriteById(uiImage_id);
                    }
                }
                return _uiImage;
            }
        }
        /// <summary>
        /// A plain string kept apart from id; nothing in this class resolves it to an object.
        /// </summary>
        [DefaultValue("")]
        public string chestId = string.Empty;
		
        public ShopChestItem() {
        }

        public ShopChestItem(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                name = _input.ReadString();
                break;
            case 3:
                cost = (Resource) _input.ReadObject(typeof(Resource));
                break;
            case 4:
                uiImage_id = _input.ReadString();
                break;
            case 5:
                chestId = _input.ReadString();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(id)) {
                _output.Write(1, id);
            }
            // name is written whenever it is not exactly the empty string.
            if (name != string.Empty)
            {
                _output.Write(2, name);
            }
            if (cost != null) {
                _output.Write(3, cost);
            }
            if (!string.IsNullOrEmpty(uiImage_id)) {
                _output.Write(4, uiImage_id);
            }
            if (!string.IsNullOrEmpty(chestId)) {
				_output.Write(5, chestId);
			}
        }
    }
}
