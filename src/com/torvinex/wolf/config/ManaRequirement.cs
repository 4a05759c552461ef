/*
 * Holds a requirement with an integer mana range, stored after the base requirement's fields as a
 * nested block under key 17. The same _wbase switch is used: Write calls itself again with the
 * flag raised to emit only manaRange. ReadKey reads the key 17 block back into this same instance,
 * then clears the flag.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ManaRequirement : RequirementTemplate {
        [DefaultValueAttribute(null)]
        public IntRange manaRange;
        
        private bool _wbase;
        
        public ManaRequirement() {
        }
        
        public ManaRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // The range is read as its own nested IntRange object, not as loose
                        // numbers.
                        this.manaRange = ((IntRange)(_input.ReadObject(typeof(IntRange))));
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            if ((_key == 17)) {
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
                _output.Write(17U, this);
                this._wbase = false;
            }
            else {
                // A null range is left out, so a reader that meets no key 1 keeps manaRange null,
                // its declared default.
                if ((this.manaRange != null)) {
                    _output.Write(1U, this.manaRange);
                }
            }
        }
    }
}
