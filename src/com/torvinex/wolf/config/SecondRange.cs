/*
 * Holds a pair of signed 64-bit values, min and max, written with WriteZ and read with ReadLongZ
 * as keys 1 and 2.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class SecondRange : RakshaItem {
        [DefaultValueAttribute(0L)]
        public long min;
        [DefaultValueAttribute(0L)]
        public long max;
        
        public SecondRange() {
        }
        
        public SecondRange(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    // ReadLongZ here must stay paired with WriteZ in Write. Zero values are never
                    // written and read back as 0.
                    this.min = _input.ReadLongZ();
                    break;
                }
                case 2: {
                    this.max = _input.ReadLongZ();
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            if ((this.min != 0L)) {
                _output.WriteZ(1U, this.min);
            }
            if ((this.max != 0L)) {
                _output.WriteZ(2U, this.max);
            }
        }
    }
}
