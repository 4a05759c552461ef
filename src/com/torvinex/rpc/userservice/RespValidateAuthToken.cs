/*
 * Carries the verdict as an int under key 1. UNKNOWN is zero and is never written, so an absent
 * key reads back as UNKNOWN.
 */
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>The server's verdict on a platform sign-in.</summary>
    public class RespValidateAuthToken : RakshaItem
    {
        /// <summary>
        /// These numbers are the values sent on the wire; changing one changes how sent or stored
        /// results decode.
        /// </summary>
        public enum ValidationResult
        {
            UNKNOWN = 0,
            VALID = 1,
            INVALID = 2
        }

        public ValidationResult result;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: result = (ValidationResult)_input.ReadInt(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (result != 0) _output.Write(1, (int)result);
        }
    }
}
