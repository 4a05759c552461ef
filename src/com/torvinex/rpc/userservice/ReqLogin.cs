/*
 * Carries a sign-in request as keyed fields. ReadKey fills one field for each key from 1 to 8 and
 * skips any other key. Write emits a field only when it differs from its default, so an empty
 * string or a zero enum is left off the wire, and a reader keeps that field's initial value. Each
 * field's key number must be the same in ReadKey and in Write.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>
    /// Signs in the account that key names (a cinta, a username...); an empty key asks for a new
    /// account. The platform ids let the server find accounts already tied to them.
    /// </summary>
    public class ReqLogin : RakshaItem
    {
        [DefaultValue("")]
        public string key = string.Empty;
        /// <summary>
        /// Zero is never written, so a message without key 2 leaves type at its zero value.
        /// </summary>
        public LookupKeyType type;
        public LoginBy loginBy;
        [DefaultValue("")]
        public string deviceType = string.Empty;
        [DefaultValue("")]
        public string version = string.Empty;
        [DefaultValue("")]
        public string googlePlayId = string.Empty;
        [DefaultValue("")]
        public string facebookId = string.Empty;
        [DefaultValue("")]
        public string gameCenterId = string.Empty;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: key = _input.ReadString(); break;
                case 2: type = (LookupKeyType)_input.ReadInt(); break;
                case 3: loginBy = (LoginBy)_input.ReadInt(); break;
                case 4: deviceType = _input.ReadString(); break;
                case 5: version = _input.ReadString(); break;
                case 6: googlePlayId = _input.ReadString(); break;
                case 7: facebookId = _input.ReadString(); break;
                case 8: gameCenterId = _input.ReadString(); break;
                // Unknown keys are skipped rather than rejected, so a message carrying keys this
                // class lacks still reads.
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // An empty key is not written, so the reading side ends with the same empty key it
            // started with.
            if (!string.IsNullOrEmpty(key)) _output.Write(1, key);
            if (type != 0) _output.Write(2, (int)type);
            if (loginBy != 0) _output.Write(3, (int)loginBy);
            if (!string.IsNullOrEmpty(deviceType)) _output.Write(4, deviceType);
            if (!string.IsNullOrEmpty(version)) _output.Write(5, version);
            if (!string.IsNullOrEmpty(googlePlayId)) _output.Write(6, googlePlayId);
            if (!string.IsNullOrEmpty(facebookId)) _output.Write(7, facebookId);
            if (!string.IsNullOrEmpty(gameCenterId)) _output.Write(8, gameCenterId);
        }
    }
}
