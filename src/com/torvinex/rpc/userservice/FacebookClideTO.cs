/*
 * Carries one Facebook id and its clide as keys 1 and 2. Both are written only when non-empty and
 * read back to the empty string when absent.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>A Facebook id and the player (clide) registered with it.</summary>
    public class FacebookClideTO : RakshaItem
    {
        [DefaultValue("")]
        public string facebookId = string.Empty;
        [DefaultValue("")]
        public string clide = string.Empty;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: facebookId = _input.ReadString(); break;
                case 2: clide = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        /// <summary>
        /// Empty strings are not written, so an empty value and a missing one read back the same.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(facebookId)) _output.Write(1, facebookId);
            if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
        }
    }
}
