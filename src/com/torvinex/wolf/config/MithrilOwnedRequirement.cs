/*
 * Holds a requirement with one mithril amount and nests it under key 39 after the base
 * requirement's fields. The _wbase switch is the same as in the other requirement types here. The
 * amount is a signed integer written and read in Z form.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class MithrilOwnedRequirement : RequirementTemplate {
        [DefaultValueAttribute(0)]
        public int mithrilRequired;
        
        private bool _wbase;
        
        public MithrilOwnedRequirement() {
        }
        
        public MithrilOwnedRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // ReadIntZ pairs with the WriteZ call in Write; the two must change
                        // together.
                        this.mithrilRequired = _input.ReadIntZ();
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            if ((_key == 39)) {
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
                _output.Write(39U, this);
                this._wbase = false;
            }
            else {
                // Zero is the default and is omitted. A value such as -5 is nonzero and is still
                // written through WriteZ.
                if ((this.mithrilRequired != 0)) {
                    _output.WriteZ(1U, this.mithrilRequired);
                }
            }
        }
    }
}
