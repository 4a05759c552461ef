/*
 * Reads and writes a user-service response as numbered keys 1 to 9. ReadKey and Write use the same
 * numbers, so both ends must agree on them. Scalars left at their default are not written, and
 * nested result bodies are handed to Write unconditionally.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Envelope of one user-service response, echoing the request's id and type.</summary>
    public class BaseResp : RakshaItem
    {
        public int id;
        public ReqRepType type;
        public ResponseStatus status;
        public int errorCode;
        [DefaultValue("")]
        public string errorMessage = string.Empty;
        public RespLogin respLogin;
        public RespRecoverLogin respRecoverLogin;
        public RespValidateAuthToken respValidateAuthToken;
        public RespGetClidesByFacebookId respGetClidesByFacebookId;

        /// <summary>
        /// ReadKey is called once per key found, so a key that is missing leaves the field at its
        /// initial value: 0, the empty string or null.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadInt(); break;
                case 2: type = (ReqRepType)_input.ReadInt(); break;
                case 3: status = (ResponseStatus)_input.ReadInt(); break;
                case 4: errorCode = _input.ReadInt(); break;
                case 5: errorMessage = _input.ReadString(); break;
                case 6: respLogin = (RespLogin)_input.ReadObject(typeof(RespLogin)); break;
                case 7: respRecoverLogin = (RespRecoverLogin)_input.ReadObject(typeof(RespRecoverLogin)); break;
                case 8: respValidateAuthToken = (RespValidateAuthToken)_input.ReadObject(typeof(RespValidateAuthToken)); break;
                case 9: respGetClidesByFacebookId = (RespGetClidesByFacebookId)_input.ReadObject(typeof(RespGetClidesByFacebookId)); break;
                // Keys this class does not know are skipped, so extra fields from the server do
                // not fail the read.
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (id != 0) _output.Write(1, id);
            if (type != 0) _output.Write(2, (int)type);
            // A status of 0 is not written, so a reader sees that response as status 0 through the
            // field's default.
            if (status != 0) _output.Write(3, (int)status);
            if (errorCode != 0) _output.Write(4, errorCode);
            if (!string.IsNullOrEmpty(errorMessage)) _output.Write(5, errorMessage);
            // The body that matters is the one matching type; the others stay null after a read
            // because their keys never appear.
            _output.Write(6, respLogin);
            _output.Write(7, respRecoverLogin);
            _output.Write(8, respValidateAuthToken);
            _output.Write(9, respGetClidesByFacebookId);
        }
    }
}
