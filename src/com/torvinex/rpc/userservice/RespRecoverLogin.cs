/*
 * Holds two ids under keys 1 and 2. Write leaves an empty id off the wire, and ReadKey overwrites
 * a field only when its key arrives, so a response carrying neither key reads back as two empty
 * strings.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>The account a recovery code belongs to; empty ids when the code is unknown.</summary>
    public class RespRecoverLogin : RakshaItem
    {
        [DefaultValue("")]
        public string cinta = string.Empty;
        [DefaultValue("")]
        public string clide = string.Empty;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: cinta = _input.ReadString(); break;
                case 2: clide = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(cinta)) _output.Write(1, cinta);
            if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
        }
    }
}
