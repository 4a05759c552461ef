/*
 * Describes one upgrade path: an id, display texts, a sort order, an optional damage range and an
 * array of per-castle-level maximums. ReadKey fills these from keys 1 to 6 and 0x12, and Write
 * sends them back under the same keys. The array is always written, while the other fields are
 * left out when they hold their default.
 */
namespace com.torvinex.wolf.config
{
    using raksha;
    using System.ComponentModel;

    public class UpgradePath : RakshaItem
    {
        [DefaultValue(0)]
        public int sortOrder;
        [DefaultValue((object) null)]
        public FloatRange baseDamageStat;
        [DefaultValue("")]
        public string id;
        /// <summary>
        /// Has no DefaultValue attribute. It starts as an empty array and is replaced as a whole by
        /// key 2, not appended to.
        /// </summary>
        public int[] maximumPerCastleLevel;
        [DefaultValue("")]
        public string name;
        [DefaultValue("")]
        public string description;
        [DefaultValue("")]
        public string specialityText;

        public UpgradePath()
        {
            this.specialityText = string.Empty;
            this.id = string.Empty;
            this.maximumPerCastleLevel = new int[0];
            this.name = string.Empty;
            this.description = string.Empty;
        }

        public UpgradePath(RakshaRoot root) : base(root)
        {
            this.specialityText = string.Empty;
            this.id = string.Empty;
            this.maximumPerCastleLevel = new int[0];
            this.name = string.Empty;
            this.description = string.Empty;
        }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1:
                    this.id = _input.ReadString();
                    break;

                case 2:
                    // Read with ReadIntsZ to pair with the WriteZ call in Write.
                    this.maximumPerCastleLevel = _input.ReadIntsZ();
                    break;

                case 3:
                    this.name = _input.ReadString();
                    break;

                case 4:
                    this.description = _input.ReadString();
                    break;

                case 5:
                    this.sortOrder = _input.ReadIntZ();
                    break;

                case 6:
                    // Read as a nested FloatRange object and cast. It stays null when key 6 is
                    // absent.
                    this.baseDamageStat = (FloatRange) _input.ReadObject(typeof(FloatRange));
                    break;

                // 0x12 is 18. Keys 7 to 17 have no case and are skipped.
                case 0x12:
                    this.specialityText = _input.ReadString();
                    break;

                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(this.id))
            {
                _output.Write(1, this.id);
            }
            // Unlike every other field, this is written with no check, so even an empty array
            // produces a key 2 entry.
            _output.WriteZ(2, this.maximumPerCastleLevel);
            // The text fields are compared with string.Empty instead of IsNullOrEmpty.
            if (this.name != string.Empty)
            {
                _output.Write(3, this.name);
            }
            if (this.description != string.Empty)
            {
                _output.Write(4, this.description);
            }
            if (this.sortOrder != 0)
            {
                _output.WriteZ(5, this.sortOrder);
            }
            // Written as a nested object only when one was set or read.
            if (this.baseDamageStat != null)
            {
                _output.Write(6, this.baseDamageStat);
            }
            if (this.specialityText != string.Empty)
            {
                _output.Write(0x12, this.specialityText);
            }
        }
    }
}
