/*
 * Sends a list of Facebook ids as key 1.
 */
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Asks which players are registered with the given Facebook ids.</summary>
    public class ReqGetClidesByFacebookId : RakshaItem
    {
        public string[] facebookIds = new string[0];

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: facebookIds = _input.ReadStrings(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // A null or empty array writes nothing. Reading then keeps the initial empty array, so
            // a missing key never leaves the field null.
            if (facebookIds != null && facebookIds.Length > 0) _output.Write(1, facebookIds);
        }
    }
}
