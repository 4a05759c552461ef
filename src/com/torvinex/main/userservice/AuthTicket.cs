using System.ComponentModel;
using raksha;

namespace com.torvinex.main.userservice
{
    /// <summary>Proof of a signed-in account that every later request carries (as Hash).</summary>
    public class AuthTicket : RakshaItem
    {
        [DefaultValue("")]
        public string Hash = string.Empty;
        [DefaultValue("")]
        public string clide = string.Empty;
        /// <summary>Server time in ms after which the ticket is refused; 0 for none.</summary>
        public long expiry;

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: Hash = _input.ReadString(); break;
                case 2: clide = _input.ReadString(); break;
                case 3: expiry = _input.ReadLongZ(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(Hash)) _output.Write(1, Hash);
            if (!string.IsNullOrEmpty(clide)) _output.Write(2, clide);
            if (expiry != 0) _output.WriteZ(3, expiry);
        }
    }
}
