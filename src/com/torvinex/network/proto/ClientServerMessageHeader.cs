using System.ComponentModel;
using raksha;

namespace com.torvinex.network.proto
{
    /// <summary>
    /// Travels in front of every payload. The token id pairs a response with its request; a
    /// message from the server with a token id no request holds is a push.
    /// </summary>
    public class ClientServerMessageHeader : RakshaItem
    {
        [DefaultValue("")]
        public string tokenid = string.Empty;
        [DefaultValue("")]
        public string version = string.Empty;
        [DefaultValue("")]
        public string service = string.Empty;
        public bool supportsCompression;
        /// <summary>True when the payload is gzip-compressed.</summary>
        public bool compressed;
        public Platform platform;
        public HeaderStatus status;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: tokenid = _input.ReadString(); break;
                case 2: version = _input.ReadString(); break;
                case 3: service = _input.ReadString(); break;
                case 4: supportsCompression = _input.ReadBool(); break;
                case 5: compressed = _input.ReadBool(); break;
                case 6: platform = (Platform)_input.ReadInt(); break;
                case 7: status = (HeaderStatus)_input.ReadInt(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(tokenid)) _output.Write(1, tokenid);
            if (!string.IsNullOrEmpty(version)) _output.Write(2, version);
            if (!string.IsNullOrEmpty(service)) _output.Write(3, service);
            if (supportsCompression) _output.Write(4, supportsCompression);
            if (compressed) _output.Write(5, compressed);
            if (platform != 0) _output.Write(6, (int)platform);
            if (status != 0) _output.Write(7, (int)status);
        }
    }
}
