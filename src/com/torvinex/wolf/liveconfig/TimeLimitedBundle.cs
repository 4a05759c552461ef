/*
 * Carries one timed bundle offer of the live config through the proto stream. ReadKey sets one
 * field per key from 1 to 9 and skips any other key. Write puts out all nine keys in order,
 * including empty strings and zero times.
 */
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>An in-app purchase bundle (game config id in bundle) offered between startTime and endTime (Unix ms).</summary>
    public class TimeLimitedBundle : RakshaItem
    {
        public string id = string.Empty;
        public string bundle = string.Empty;
        /// <summary>
        /// The override strings, the shop image and the requirement start empty rather than null. A
        /// stream that omits their keys therefore still leaves non-null strings.
        /// </summary>
        public string nameOverride = string.Empty;
        public string infoDescriptionOverride = string.Empty;
        public string shopImage = string.Empty;
        public string requirement = string.Empty;
        public ulong startTime;
        public ulong endTime;
        public LiveStatus liveStatus;

        public TimeLimitedBundle() { }
        public TimeLimitedBundle(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: bundle = _input.ReadString(); break;
                case 3: nameOverride = _input.ReadString(); break;
                case 4: infoDescriptionOverride = _input.ReadString(); break;
                case 5: shopImage = _input.ReadString(); break;
                case 6: requirement = _input.ReadString(); break;
                case 7: startTime = _input.ReadUlong(); break;
                case 8: endTime = _input.ReadUlong(); break;
                case 9: liveStatus = (LiveStatus)_input.ReadInt(); break;
                // Unknown keys go to Skip, so extra keys in the stream are passed over rather than
                // stopping the read.
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            _output.Write(2, bundle);
            _output.Write(3, nameOverride);
            _output.Write(4, infoDescriptionOverride);
            _output.Write(5, shopImage);
            _output.Write(6, requirement);
            _output.Write(7, startTime);
            _output.Write(8, endTime);
            _output.Write(9, (int)liveStatus);
        }
    }
}
