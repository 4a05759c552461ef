/*
 * Holds one FAQ category as a record that reads itself from a ProtoInput and writes itself to a
 * ProtoOutput under fixed numeric keys, here 1 to 9 and 11. ReadKey and Write must agree on each
 * key and encoding: order uses the ReadIntZ and WriteZ pair, and buttonURL uses an object array.
 * The image property turns image_id into a UnityAsset through GameConfig and caches it.
 */
using System.ComponentModel;
using System.Linq;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class FaqCategory : RakshaItem
    {
        public string id = string.Empty;

        [DefaultValue("")]
        public string title = string.Empty;

        [DefaultValue("")]
        public string desc = string.Empty;

        [DefaultValue("")]
        public string image_id = string.Empty;

        [DefaultValue(0)]
        public int order = 0;

        [DefaultValue("")]
        public string body = string.Empty;

        [DefaultValue("")]
        public string newsFeedId = string.Empty;

        [DefaultValue("")]
        public string buttonText = string.Empty;

        public EnvironmentString[] buttonURL = new EnvironmentString[0];

        /// <summary>
        /// Cache for the image getter; it stays null until a lookup returns an asset.
        /// </summary>
        private UnityAsset _image;
        [DefaultValue(0L)]
        public uint visibility = 0;
        [JsonIgnore]
        public UnityAsset image
        {
            // Looks up image_id only while nothing is cached. A null or empty image_id, or no
            // GameConfig from GetDb, gives null. A null lookup is retried on the next read. A
            // found asset is kept even if image_id later changes. Because of JsonIgnore, JSON
            // carries only image_id.
            get
            {
                if (_image == null && !string.IsNullOrEmpty(image_id))
                {
                    GameConfig DB = GetDb<GameConfig>();
                    if (DB != null) _image = DB.GetUnityAssetById(image_id);
                }
                return _image;
            }
        }

        public FaqCategory()
        {
        }

        public FaqCategory(RakshaRoot root) : base(root)
        {
        }

        /// <summary>
        /// Key 10 and any other key without a case go to Skip and change no field.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: title = _input.ReadString(); break;
                case 3: desc = _input.ReadString(); break;
                case 4: image_id = _input.ReadString(); break;
                case 5: order = _input.ReadIntZ(); break;
                case 6: body = _input.ReadString(); break;
                case 7: newsFeedId = _input.ReadString(); break;
                case 8: buttonText = _input.ReadString(); break;
                case 9: buttonURL = (EnvironmentString[])_input.ReadObjects(typeof(EnvironmentString)); break;
                case 11: visibility = _input.ReadUint(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Key 1 is written even for an empty id, while every other field is left out at its
            // default.
            _output.Write(1, id);
            if (title != string.Empty) _output.Write(2, title);
            if (desc != string.Empty) _output.Write(3, desc);
            if (!string.IsNullOrEmpty(image_id)) _output.Write(4, image_id);
            if (order != 0) _output.WriteZ(5, order);
            if (body != string.Empty) _output.Write(6, body);
            if (!string.IsNullOrEmpty(newsFeedId)) _output.Write(7, newsFeedId);
            if (buttonText != string.Empty) _output.Write(8, buttonText);
            if (buttonURL != null) _output.Write(9, buttonURL);
            if (visibility != 0) _output.Write(11, visibility);
        }
    }
}
