/*
 * Pairs a resource type with the id of a requirement, and resolves that id to a
 * RequirementTemplate through GameConfig on first access. This is a plain item, not a requirement
 * subclass. It reads and writes flat keys 1 and 2, with no nested block and no base fields.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class ResBarVisibility : RakshaItem {
        [DefaultValueAttribute(ResourceType.NA)]
        public ResourceType type;
        [DefaultValueAttribute("")]
        public string requirement_id = string.Empty;
        
        /// <summary>
        /// Caches the lookup result. A null or empty id, or a missing GameConfig, leaves it null,
        /// and the getter tries again on the next access.
        /// </summary>
        private RequirementTemplate _requirement;
        
        [JsonIgnore]
        public RequirementTemplate requirement {
            get {
                if ((this._requirement == null)) {
                    if ((string.IsNullOrEmpty(this.requirement_id) == false)) {
                        GameConfig __db = this.GetDb<GameConfig>();
                        if (__db != null) {
                            this._requirement = __db.GetRequirementById(this.requirement_id);
                        }
                    }
                }
                return this._requirement;
            }
        }
        
        public ResBarVisibility() {
        }
        
        public ResBarVisibility(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.type = ((ResourceType)(((int)(_input.ReadUint()))));
                    break;
                }
                case 2: {
                    this.requirement_id = _input.ReadString();
                    break;
                }
                default: {
                    // Unknown keys are skipped, so data carrying fields this class does not know
                    // still loads.
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            // NA is the default type and is not written. A null or empty id is also left out, so
            // both keys are optional on read.
            if ((this.type != ResourceType.NA)) {
                _output.Write(1U, ((uint)(this.type)));
            }
            if ((string.IsNullOrEmpty(this.requirement_id) == false)) {
                _output.Write(2U, this.requirement_id);
            }
        }
    }
}
