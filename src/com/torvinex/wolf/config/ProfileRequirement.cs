/*
 * Holds a requirement that checks three profile properties, each as a tri-state value, nested
 * under key 14 after the base requirement's fields. Write emits the base fields and then re-enters
 * with _wbase raised to emit keys 1 to 3. ReadKey raises the flag on key 14 so that keys 1 to 3
 * inside that block fill the three fields.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ProfileRequirement : RequirementTemplate {
        /// <summary>
        /// The three fields share the BooleanOrDontCare type. False is the declared default for
        /// each, and it is the one value that is never written.
        /// </summary>
        [DefaultValueAttribute(BooleanOrDontCare.False)]
        public BooleanOrDontCare hasName;
        [DefaultValueAttribute(BooleanOrDontCare.False)]
        public BooleanOrDontCare hasFlag;
        [DefaultValueAttribute(BooleanOrDontCare.False)]
        public BooleanOrDontCare hasAlliance;
        
        private bool _wbase;
        
        public ProfileRequirement() {
        }
        
        public ProfileRequirement(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // Keys 1, 2 and 3 map to hasName, hasFlag and hasAlliance. Each arrives as
                        // an unsigned integer cast through int into the enum.
                        this.hasName = ((BooleanOrDontCare)(((int)(_input.ReadUint()))));
                        break;
                    }
                    case 2: {
                        this.hasFlag = ((BooleanOrDontCare)(((int)(_input.ReadUint()))));
                        break;
                    }
                    case 3: {
                        this.hasAlliance = ((BooleanOrDontCare)(((int)(_input.ReadUint()))));
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            // Outside the nested block, only key 14 belongs to this class. Other keys go to the
            // base requirement.
            if ((_key == 14)) {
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
                _output.Write(14U, this);
                this._wbase = false;
            }
            else {
                // Fields left at False produce no key. A requirement that sets only hasFlag writes
                // just key 2 inside the key 14 block, and a reader leaves the other two fields
                // untouched.
                if ((this.hasName != BooleanOrDontCare.False)) {
                    _output.Write(1U, ((uint)(this.hasName)));
                }
                if ((this.hasFlag != BooleanOrDontCare.False)) {
                    _output.Write(2U, ((uint)(this.hasFlag)));
                }
                if ((this.hasAlliance != BooleanOrDontCare.False)) {
                    _output.Write(3U, ((uint)(this.hasAlliance)));
                }
            }
        }
    }
}
