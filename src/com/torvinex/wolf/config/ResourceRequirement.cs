/*
 * Holds a requirement for a nested Resource, placed under key 5 after the base requirement's
 * fields. Write re-enters itself with _wbase raised to emit the resource as key 1 of that block.
 * ReadKey reads the key 5 block back into this instance with the flag raised, so that key 1 there
 * is read as a Resource.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ResourceRequirement : RequirementTemplate {
        [DefaultValueAttribute(null)]
        public Resource resource;
        
        private bool _wbase;
        
        public ResourceRequirement() {
        }
        
        public ResourceRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // Inside this class's block, key 1 is a whole nested Resource with its own
                        // type and amount keys.
                        this.resource = ((Resource)(_input.ReadObject(typeof(Resource))));
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            if ((_key == 5)) {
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
                _output.Write(5U, this);
                this._wbase = false;
            }
            else {
                // A null resource is left out, so the nested block can arrive empty and the field
                // stays null.
                if ((this.resource != null)) {
                    _output.Write(1U, this.resource);
                }
            }
        }
    }
}
