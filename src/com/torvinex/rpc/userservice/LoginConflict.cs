/*
 * Describes the clashing account as keys 1 to 4: login type, clide, name and level. Values at
 * their default are not written and read back as that default.
 */
using System.ComponentModel;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>Another account already tied to one of the identities this device signed in with.</summary>
    public class LoginConflict : RakshaItem
    {
        public LoginBy type;
        [DefaultValue("")]
        public string clide = string.Empty;
        [DefaultValue("")]
        public string name = string.Empty;
        /// <summary>The other account's village (castle) level.</summary>
        public int level;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                // The wire carries an int, which is cast to LoginBy without a range check.
                case 1: type = (LoginBy)_input.ReadInt(); break;
                case 2: clide = _input.ReadString(); break;
                case 3: name = _input.ReadString(); break;
                case 4: level = _input.ReadInt(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // UNKNOWN (0) is not written and reads back as UNKNOWN.
            if (type != 0) _output.Write(1, (int)type);
            if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
            if (!string.IsNullOrEmpty(name)) _output.Write(3, name);
            if (level != 0) _output.Write(4, level);
        }
    }
}
