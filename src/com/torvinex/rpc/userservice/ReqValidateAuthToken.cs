/*
 * Wraps the two platform proofs as nested records under keys 1 and 2. ReadKey fills whichever keys
 * arrive and leaves the other field null.
 */
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Asks the server to check a platform sign-in; one of the two proofs is set.</summary>
    public class ReqValidateAuthToken : RakshaItem
    {
        public GooglePlayVerification googleVerification;
        public GameCenterVerification gcVerification;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: googleVerification = (GooglePlayVerification)_input.ReadObject(typeof(GooglePlayVerification)); break;
                case 2: gcVerification = (GameCenterVerification)_input.ReadObject(typeof(GameCenterVerification)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Both proofs are passed to Write with no null check, unlike the guarded string
            // fields, so the unset one reaches ProtoOutput as null.
            _output.Write(1, googleVerification);
            _output.Write(2, gcVerification);
        }
    }
}
