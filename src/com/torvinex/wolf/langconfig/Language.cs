using raksha;

namespace com.torvinex.wolf.langconfig
{
    /// <summary>A language the game offers: its two-letter id, shown name and the culture used to format numbers and dates.</summary>
    public class Language : RakshaItem
    {
        public string id = string.Empty;
        public string name = string.Empty;
        public string defaultCulture = string.Empty;

        public Language() { }
        public Language(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: name = _input.ReadString(); break;
                case 3: defaultCulture = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            _output.Write(1, id);
            _output.Write(2, name);
            _output.Write(3, defaultCulture);
        }
    }
}
