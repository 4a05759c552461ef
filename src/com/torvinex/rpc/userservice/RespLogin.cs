/*
 * Holds the login answer under keys 1 to 7 and skips any other key on read. Write leaves off empty
 * strings, a zero loginBy, a false newPlayer, and a null or empty conflicts list.
 */
using System.ComponentModel;
using com.torvinex.main.userservice;
using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>The signed-in account: its ticket and ids, and any other accounts tied to the same identities.</summary>
    public class RespLogin : RakshaItem
    {
        public AuthTicket authTicket;
        [DefaultValue("")]
        public string cinta = string.Empty;
        [DefaultValue("")]
        public string clide = string.Empty;
        [DefaultValue("")]
        public string username = string.Empty;
        public LoginBy loginBy;
        public bool newPlayer;
        /// <summary>
        /// Starts empty, so a response with no key 7 gives an empty array, never null. A null set
        /// here is written the same as an empty one: as nothing.
        /// </summary>
        public LoginConflict[] conflicts = new LoginConflict[0];

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: authTicket = (AuthTicket)_input.ReadObject(typeof(AuthTicket)); break;
                case 2: cinta = _input.ReadString(); break;
                case 3: clide = _input.ReadString(); break;
                case 4: username = _input.ReadString(); break;
                case 5: loginBy = (LoginBy)_input.ReadInt(); break;
                case 6: newPlayer = _input.ReadBool(); break;
                case 7: conflicts = (LoginConflict[])_input.ReadObjects(typeof(LoginConflict)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // The ticket is written with no check, while every field below is guarded by its
            // default.
            _output.Write(1, authTicket);
            if (!string.IsNullOrEmpty(cinta)) _output.Write(2, cinta);
            if (!string.IsNullOrEmpty(clide)) _output.Write(3, clide);
            if (!string.IsNullOrEmpty(username)) _output.Write(4, username);
            if (loginBy != 0) _output.Write(5, (int)loginBy);
            // Only true is written; an absent key 6 reads back false.
            if (newPlayer) _output.Write(6, newPlayer);
            if (conflicts != null && conflicts.Length > 0) _output.Write(7, conflicts);
        }
    }
}
