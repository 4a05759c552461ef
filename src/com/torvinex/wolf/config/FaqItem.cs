/*
 * Holds one FAQ entry serialized under keys 1 to 5 and 10, linked to its category only by the
 * stored category_id string. The category property resolves that id through
 * GameConfig.GetFaqCategoryById on first use and caches the FaqCategory it gets.
 */
using System.ComponentModel;
using System.Linq;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class FaqItem : RakshaItem
    {
        public string id = string.Empty;

        [DefaultValue("")]
        public string category_id = string.Empty;

        [DefaultValue("")]
        public string title = string.Empty;

        [DefaultValue("")]
        public string desc = string.Empty;

        [DefaultValue(0)]
        public int order = 0;

        public StringKeyStringValuePair[] extensions = new StringKeyStringValuePair[0];

        private FaqCategory _category;
        [JsonIgnore]
        public FaqCategory category
        {
            get
            {
                // A null or empty category_id, or no GameConfig, gives null. A null lookup is not
                // cached and is tried again on the next read. A found category stays cached even
                // if category_id is reassigned.
                if (_category == null && !string.IsNullOrEmpty(category_id))
                {
                    GameConfig DB = GetDb<GameConfig>();
                    if (DB != null) _category = DB.GetFaqCategoryById(category_id);
                }
                return _category;
            }
        }

        public FaqItem()
        {
        }

        public FaqItem(RakshaRoot root) : base(root)
        {
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: category_id = _input.ReadString(); break;
                case 3: title = _input.ReadString(); break;
                case 4: desc = _input.ReadString(); break;
                case 5: order = _input.ReadIntZ(); break;
                // Keys 6 to 9 have no case here and, like any unknown key, go to Skip.
                case 10: extensions = (StringKeyStringValuePair[])_input.ReadObjects(typeof(StringKeyStringValuePair)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // The id under key 1 is always written. Key 5 uses the WriteZ form that pairs with
            // ReadIntZ in ReadKey.
            _output.Write(1, id);
            if (!string.IsNullOrEmpty(category_id)) _output.Write(2, category_id);
            if (title != string.Empty) _output.Write(3, title);
            if (desc != string.Empty) _output.Write(4, desc);
            if (order != 0) _output.WriteZ(5, order);
            if (extensions != null) _output.Write(10, extensions);
        }
    }
}
