/*
 * Holds a requirement for a titan element and nests it under key 27 after the base requirement's
 * fields. Write and ReadKey switch on _wbase between base fields and the single materialElement
 * field inside that block. The enum travels as an unsigned integer.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class MaterialRequirement : RequirementTemplate {
        [DefaultValueAttribute(TitanElementType.TitanElementFire)]
        public TitanElementType materialElement;
        
        private bool _wbase;
        
        public MaterialRequirement() {
        }
        
        public MaterialRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // The unsigned value is cast through int into TitanElementType, and C#
                        // allows a number outside the listed members in such a cast.
                        this.materialElement = ((TitanElementType)(((int)(_input.ReadUint()))));
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            if ((_key == 27)) {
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
                _output.Write(27U, this);
                this._wbase = false;
            }
            else {
                // TitanElementFire is the declared default and is never written. A reader that
                // sees no key 1 keeps whatever value the field already holds.
                if ((this.materialElement != TitanElementType.TitanElementFire)) {
                    _output.Write(1U, ((uint)(this.materialElement)));
                }
            }
        }
    }
}
