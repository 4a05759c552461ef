/*
 * Holds a requirement with one time value in seconds and serializes it as a nested block inside
 * its base requirement's message. Write first emits the base fields, then writes this same object
 * under key 31 with _wbase raised, so that call writes only timeSeconds. ReadKey mirrors this:
 * when it meets key 31 it raises the flag and reads that block back into this same instance.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class BattleInactiveRequirement : RequirementTemplate {
        [DefaultValueAttribute(0f)]
        public float timeSeconds;
        
        /// <summary>
        /// True only while this object's own nested block is being read or written. It sends
        /// ReadKey and Write to this class's fields rather than the base fields.
        /// </summary>
        private bool _wbase;
        
        public BattleInactiveRequirement() {
        }
        
        public BattleInactiveRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        this.timeSeconds = _input.ReadFloat();
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            // Key 31 is this class's nested block. Every other key at the outer level belongs to
            // the base requirement.
            if ((_key == 31)) {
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
                _output.Write(31U, this);
                this._wbase = false;
            }
            else {
                // A zero time is the default and is not written, so a block with no key 1 leaves
                // timeSeconds at 0.
                if ((this.timeSeconds != 0f)) {
                    _output.Write(1U, this.timeSeconds);
                }
            }
        }
    }
}
