/*
 * Moves one time-limited alliance project entry through the proto stream. ReadKey reads keys 1 to
 * 4, and Write writes all four, defaults included.
 */
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>An alliance project (by upgrade path id) that the live config makes available for a time.</summary>
    public class TemporaryAllianceProject : RakshaItem
    {
        public string id = string.Empty;
        public LiveStatus liveStatus;
        public ulong startTime;
        public ulong endTime;

        public TemporaryAllianceProject() { }
        public TemporaryAllianceProject(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: liveStatus = (LiveStatus)_input.ReadInt(); break;
                case 3: startTime = _input.ReadUlong(); break;
                case 4: endTime = _input.ReadUlong(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            // The status is cast to int here and cast back from ReadInt in ReadKey, so the numbers
            // of the LiveStatus values are the stored form.
            _output.Write(2, (int)liveStatus);
            _output.Write(3, startTime);
            _output.Write(4, endTime);
        }
    }
}
