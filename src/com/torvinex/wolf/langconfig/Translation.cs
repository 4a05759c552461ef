/*
 * Config item holding one translated text and its id, read and written under keys 1 and 2.
 */
using raksha;

namespace com.torvinex.wolf.langconfig
{
    /// <summary>One translated text, by id.</summary>
    public class Translation : RakshaItem
    {
        public string id = string.Empty;
        public string text = string.Empty;

        public Translation() { }
        public Translation(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: text = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Both fields are always written, empty or not, so every serialized translation
            // carries keys 1 and 2.
            _output.Write(1, id);
            _output.Write(2, text);
        }
    }
}
