/*
 * Holds a resource type with a signed amount; ResourceBundle, ResourceRequirement and
 * RewardsPerResource embed it as a nested object.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class Resource : RakshaItem {
        [DefaultValueAttribute(ResourceType.NA)]
        public ResourceType type;
        [DefaultValueAttribute(0)]
        public int amount;
        
        public Resource() {
        }
        
        public Resource(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.type = ((ResourceType)(((int)(_input.ReadUint()))));
                    break;
                }
                case 2: {
                    // amount uses the ReadIntZ and WriteZ pair. An amount of 0 is not written and
                    // reads back as 0.
                    this.amount = _input.ReadIntZ();
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            // NA is the default type and is left out, so a Resource holding only defaults writes
            // no keys at all.
            if ((this.type != ResourceType.NA)) {
                _output.Write(1U, ((uint)(this.type)));
            }
            if ((this.amount != 0)) {
                _output.WriteZ(2U, this.amount);
            }
        }
    }
}
