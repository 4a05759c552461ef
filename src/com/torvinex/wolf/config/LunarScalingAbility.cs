/*
 * Holds four multipliers, a min and a max each for damage and for effect time, and serializes them
 * under keys 2 to 5. Every multiplier defaults to 1, and Write omits any value equal to 1, so
 * absent keys read back as 1 from the field initializers.
 */
namespace com.torvinex.wolf.config {
    using raksha;
    using System.ComponentModel;

    public class LunarScalingAbility : RakshaItem {
        /// <summary>
        /// The attribute and the initializer must agree with the 1f tests in Write, otherwise an
        /// omitted value would round-trip to a different number.
        /// </summary>
        [System.ComponentModel.DefaultValueAttribute((float) 1f)]
        public float minDamageMultiplier = 1f;
        [System.ComponentModel.DefaultValueAttribute((float) 1f)]
        public float maxDamageMultiplier = 1f;
        [System.ComponentModel.DefaultValueAttribute((float) 1f)]
        public float minEffectTimeMultiplier = 1f;
        [System.ComponentModel.DefaultValueAttribute((float) 1f)]
        public float maxEffectTimeMultiplier = 1f;

        public LunarScalingAbility() {
        }

        public LunarScalingAbility(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 2:
                    this.minDamageMultiplier = _input.ReadFloat();
                    break;
                case 3:
                    this.maxDamageMultiplier = _input.ReadFloat();
                    break;
                case 4:
                    this.minEffectTimeMultiplier = _input.ReadFloat();
                    break;
                case 5:
                    this.maxEffectTimeMultiplier = _input.ReadFloat();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // The comparison with 1 is exact. For example, 1.5 writes key 2, while 1.0 writes
            // nothing and a fresh instance reads it back as 1; 1.001 is not equal to 1 and is
            // written.
            if ((this.minDamageMultiplier != 1f)) {
                _output.Write(2, this.minDamageMultiplier);
            }
            if ((this.maxDamageMultiplier != 1f)) {
                _output.Write(3, this.maxDamageMultiplier);
            }
            if ((this.minEffectTimeMultiplier != 1f)) {
                _output.Write(4, this.minEffectTimeMultiplier);
            }
            if ((this.maxEffectTimeMultiplier != 1f)) {
                _output.Write(5, this.maxEffectTimeMultiplier);
            }
        }
    }
}
