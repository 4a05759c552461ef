/*
 * Reads and writes a user-service request as numbered keys. ReadKey sets the field for each key it
 * is handed, and Write emits the same numbers 1 to 7. The keys must therefore match on both sides
 * and with the server's definition.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Envelope of one user-service request: the id and type, the ticket, and the one body that type uses.</summary>
    public class BaseReq : RakshaItem
    {
        public int id;
        public ReqRepType type;
        [DefaultValue("")]
        public string authenticationTicket = string.Empty;
        public ReqLogin reqLogin;
        public ReqRecoverLogin reqRecoverLogin;
        public ReqValidateAuthToken reqValidateAuthToken;
        public ReqGetClidesByFacebookId reqGetClidesByFacebookId;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadInt(); break;
                case 2: type = (ReqRepType)_input.ReadInt(); break;
                case 3: authenticationTicket = _input.ReadString(); break;
                case 4: reqLogin = (ReqLogin)_input.ReadObject(typeof(ReqLogin)); break;
                case 5: reqRecoverLogin = (ReqRecoverLogin)_input.ReadObject(typeof(ReqRecoverLogin)); break;
                case 6: reqValidateAuthToken = (ReqValidateAuthToken)_input.ReadObject(typeof(ReqValidateAuthToken)); break;
                case 7: reqGetClidesByFacebookId = (ReqGetClidesByFacebookId)_input.ReadObject(typeof(ReqGetClidesByFacebookId)); break;
                // A key this class does not know is passed to Skip rather than failing the read.
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // A scalar is left out at its default. A reader that never sees key 1 keeps its
            // initial 0, so the value still round-trips.
            if (id != 0) _output.Write(1, id);
            if (type != 0) _output.Write(2, (int)type);
            if (!string.IsNullOrEmpty(authenticationTicket)) _output.Write(3, authenticationTicket);
            // All four bodies are passed to Write whether set or not. Only the one for type is
            // meant to carry data.
            _output.Write(4, reqLogin);
            _output.Write(5, reqRecoverLogin);
            _output.Write(6, reqValidateAuthToken);
            _output.Write(7, reqGetClidesByFacebookId);
        }
    }
}
