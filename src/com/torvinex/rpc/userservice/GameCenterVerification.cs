/*
 * Carries the Game Center signature fields to the server as keys 1 to 6. Each is written only when
 * set, and a key that is absent leaves its field at the empty string or 0.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Game Center identity signature for the server to check.</summary>
    public class GameCenterVerification : RakshaItem
    {
        [DefaultValue("")]
        public string playerId = string.Empty;
        [DefaultValue("")]
        public string publicKeyUrl = string.Empty;
        [DefaultValue("")]
        public string signature = string.Empty;
        [DefaultValue("")]
        public string salt = string.Empty;
        /// <summary>
        /// The only non-string field; it uses ReadLongZ and WriteZ in place of the plain int calls.
        /// </summary>
        public long timestamp;
        [DefaultValue("")]
        public string bundleId = string.Empty;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: playerId = _input.ReadString(); break;
                case 2: publicKeyUrl = _input.ReadString(); break;
                case 3: signature = _input.ReadString(); break;
                case 4: salt = _input.ReadString(); break;
                // Must stay paired with WriteZ below; reading key 5 with another call would
                // misread the value.
                case 5: timestamp = _input.ReadLongZ(); break;
                case 6: bundleId = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(playerId)) _output.Write(1, playerId);
            if (!string.IsNullOrEmpty(publicKeyUrl)) _output.Write(2, publicKeyUrl);
            if (!string.IsNullOrEmpty(signature)) _output.Write(3, signature);
            if (!string.IsNullOrEmpty(salt)) _output.Write(4, salt);
            // A timestamp of 0 is not sent and reads back as 0.
            if (timestamp != 0) _output.WriteZ(5, timestamp);
            if (!string.IsNullOrEmpty(bundleId)) _output.Write(6, bundleId);
        }
    }
}
