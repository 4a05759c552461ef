/*
 * Carries one recovery code under key 1. An empty code is left off the wire and reads back as the
 * empty initial value; any other key is skipped.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Asks for the account that a recovery code belongs to.</summary>
    public class ReqRecoverLogin : RakshaItem
    {
        [DefaultValue("")]
        public string recoveryCode = string.Empty;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: recoveryCode = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(recoveryCode)) _output.Write(1, recoveryCode);
        }
    }
}
