/*
 * Carries a list of tag strings to add, stored under key 1 and read back as a string array.
 */
namespace com.torvinex.wolf.config {
    using raksha;

    public class ModifyTagEffect : RakshaItem {
        public string[] addTags = new string[0];

        public ModifyTagEffect() {
        }

        public ModifyTagEffect(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.addTags = _input.ReadStrings();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // The array is handed to Write with no null or emptiness check, unlike the guarded
            // fields of the other items.
            _output.Write(1, this.addTags);
        }
    }
}
