/*
 * Carries one unsigned minHealth value, defaulting to 1 and serialized under key 1.
 */
namespace com.torvinex.wolf.config {
    using raksha;
    using System.ComponentModel;

    public class MinHealthEffect : RakshaItem {
        [System.ComponentModel.DefaultValueAttribute((uint) 1)]
        public uint minHealth = 1;

        public MinHealthEffect() {
        }

        public MinHealthEffect(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.minHealth = _input.ReadUint();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // Only a value other than 1 is written. For example, 0 or 5 produce key 1, while 1
            // produces no output and reads back as 1 from the initializer.
            if ((this.minHealth != 1)) {
                _output.Write(1, this.minHealth);
            }
        }
    }
}
