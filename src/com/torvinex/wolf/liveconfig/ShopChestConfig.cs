/*
 * Carries one shop chest entry of the live config through the proto stream. ReadKey fills one
 * field per key as the base reader hands them over, and Write emits the same twelve keys in the
 * same order. Each key number is paired between the two methods, so a new field needs a fresh key
 * in both.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>A chest sold in the shop for a time (Unix ms) unless permanent; chestId names the game config chest it gives.</summary>
    public class ShopChestConfig : RakshaItem
    {
        public string id = string.Empty;
        public string name = string.Empty;
        public string description = string.Empty;
        public string chestId = string.Empty;
        public Resource cost;
        public bool sale;
        public Resource saleCost;
        public bool permanent;
        public ulong startTime;
        public ulong endTime;
        public LiveStatus liveStatus;
        /// <summary>Id of the shop image (a scaling sprite, possibly a live one); empty uses the chest's own image.</summary>
        public string uiImage = string.Empty;

        public ShopChestConfig() { }
        public ShopChestConfig(RakshaRoot root) : base(root) { }

        /// <summary>
        /// Keys not listed here are passed to Skip, so extra keys in the stream are stepped over
        /// rather than stopping the read.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: name = _input.ReadString(); break;
                case 3: description = _input.ReadString(); break;
                case 4: chestId = _input.ReadString(); break;
                case 5: cost = (Resource)_input.ReadObject(typeof(Resource)); break;
                case 6: sale = _input.ReadBool(); break;
                case 7: saleCost = (Resource)_input.ReadObject(typeof(Resource)); break;
                case 8: permanent = _input.ReadBool(); break;
                case 9: startTime = _input.ReadUlong(); break;
                case 10: endTime = _input.ReadUlong(); break;
                case 11: liveStatus = (LiveStatus)_input.ReadInt(); break;
                case 12: uiImage = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        /// <summary>
        /// Every field is written even when it is empty or zero, so the output always carries keys
        /// 1 to 12.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            _output.Write(2, name);
            _output.Write(3, description);
            _output.Write(4, chestId);
            _output.Write(5, cost);
            _output.Write(6, sale);
            _output.Write(7, saleCost);
            _output.Write(8, permanent);
            _output.Write(9, startTime);
            _output.Write(10, endTime);
            // The status goes out as an int and comes back in ReadKey through a cast, so the
            // numbers of the LiveStatus values are what the stream holds.
            _output.Write(11, (int)liveStatus);
            _output.Write(12, uiImage);
        }
    }
}
