/*
 * Holds a requirement bounded by a minimum and a maximum amount of mithril, nested under key 40
 * after the base requirement's fields. The _wbase flag sends the nested read and write to keys 1
 * and 2, and everything else to the base class. Both bounds are signed integers written with the Z
 * form.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class MithrilOwnedRangeRequirement : RequirementTemplate {
        [DefaultValueAttribute(0)]
        public int minMithrilRequired;
        [DefaultValueAttribute(0)]
        public int maxMithrilRequired;
        
        private bool _wbase;
        
        public MithrilOwnedRangeRequirement() {
        }
        
        public MithrilOwnedRangeRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // Both bounds use ReadIntZ, which must stay paired with the WriteZ calls
                        // in Write for the values to round-trip.
                        this.minMithrilRequired = _input.ReadIntZ();
                        break;
                    }
                    case 2: {
                        this.maxMithrilRequired = _input.ReadIntZ();
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            // Key 40 opens this class's block. Once inside it, the flag makes keys 1 and 2 mean
            // min and max.
            if ((_key == 40)) {
                this._wbase = true;
                _input.ReadObject(this);
                this._wbase = false;
            }
            else {
                base.ReadKey(_key, _input);
            }
        }
        
        public override void Write(ProtoOutput _output) {
            if ((this._wbase == false)) {
                base.Write(_output);
                this._wbase = true;
                _output.Write(40U, this);
                this._wbase = false;
            }
            else {
                // Each bound is written only when nonzero. For a range of 0 to 500, only key 2 is
                // sent, and the reader keeps minMithrilRequired at 0.
                if ((this.minMithrilRequired != 0)) {
                    _output.WriteZ(1U, this.minMithrilRequired);
                }
                if ((this.maxMithrilRequired != 0)) {
                    _output.WriteZ(2U, this.maxMithrilRequired);
                }
            }
        }
    }
}
