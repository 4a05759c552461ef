using raksha;

namespace com.torvinex.rpc.userservice
{
    /// <summary>The players found for the asked Facebook ids; ids with no player are left out.</summary>
    public class RespGetClidesByFacebookId : RakshaItem
    {
        public FacebookClideTO[] clides = new FacebookClideTO[0];

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: clides = (FacebookClideTO[])_input.ReadObjects(typeof(FacebookClideTO)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (clides != null && clides.Length > 0) _output.Write(1, clides);
        }
    }
}
