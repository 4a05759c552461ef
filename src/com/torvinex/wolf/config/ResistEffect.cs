/*
 * Describes a resist effect as a float modifier, a multiplicative flag and two string arrays:
 * resist types and effect stack keys. These are read and written as flat keys 1 to 4. Write emits
 * key 1 first, then 2 to 4, matching the key numbers rather than the order the fields are declared
 * in.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ResistEffect : RakshaItem {
        [DefaultValueAttribute(0f)]
        public float modifier;
        /// <summary>
        /// Both arrays start empty rather than null, so code reading them before any data arrives
        /// sees zero entries.
        /// </summary>
        public string[] resistTypes = new string[0];
        [DefaultValueAttribute(false)]
        public bool multiplicative;
        public string[] effectStackKeys = new string[0];
        
        public ResistEffect() {
        }
        
        public ResistEffect(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.resistTypes = _input.ReadStrings();
                    break;
                }
                case 2: {
                    this.modifier = _input.ReadFloat();
                    break;
                }
                case 3: {
                    this.multiplicative = _input.ReadBool();
                    break;
                }
                case 4: {
                    this.effectStackKeys = _input.ReadStrings();
                    break;
                }
                default: {
                    // Unknown keys are skipped rather than treated as errors.
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            // Both string arrays are written on every call, while modifier and multiplicative are
            // left out when they are 0 or false.
            _output.Write(1U, this.resistTypes);
            if ((this.modifier != 0f)) {
                _output.Write(2U, this.modifier);
            }
            if ((this.multiplicative != false)) {
                _output.Write(3U, this.multiplicative);
            }
            _output.Write(4U, this.effectStackKeys);
        }
    }
}
