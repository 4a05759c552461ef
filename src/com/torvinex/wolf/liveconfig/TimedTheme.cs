/*
 * Moves one timed theme entry through the proto stream as keys 1 to 5. Both enums travel as int
 * values and both times as unsigned 64-bit numbers, and Write always emits all five keys.
 */
using com.torvinex.wolf.config;
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>A seasonal theme the live config switches on for a time window (Unix ms).</summary>
    public class TimedTheme : RakshaItem
    {
        public string id = string.Empty;
        public TimedThemeType themeType;
        public LiveStatus liveStatus;
        public ulong startTime;
        public ulong endTime;

        public TimedTheme() { }
        public TimedTheme(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                // The cast accepts whatever int arrives, so a number with no TimedThemeType member
                // still lands in themeType without a check.
                case 2: themeType = (TimedThemeType)_input.ReadInt(); break;
                case 3: liveStatus = (LiveStatus)_input.ReadInt(); break;
                case 4: startTime = _input.ReadUlong(); break;
                case 5: endTime = _input.ReadUlong(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            _output.Write(2, (int)themeType);
            _output.Write(3, (int)liveStatus);
            _output.Write(4, startTime);
            _output.Write(5, endTime);
        }
    }
}
