/*
 * Carries the Google Play player id, id token and auth code as keys 1 to 3. Each is written only
 * when non-empty, so a missing key reads back as the empty string.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Google Play sign-in proof for the server to check.</summary>
    public class GooglePlayVerification : RakshaItem
    {
        [DefaultValue("")]
        public string playerId = string.Empty;
        [DefaultValue("")]
        public string idToken = string.Empty;
        [DefaultValue("")]
        public string authCode = string.Empty;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: playerId = _input.ReadString(); break;
                case 2: idToken = _input.ReadString(); break;
                case 3: authCode = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Whichever of these is empty is not written.
            if (!string.IsNullOrEmpty(playerId)) _output.Write(1, playerId);
            if (!string.IsNullOrEmpty(idToken)) _output.Write(2, idToken);
            if (!string.IsNullOrEmpty(authCode)) _output.Write(3, authCode);
        }
    }
}
