/*
 * Holds a requirement that groups other requirements by id under an operator, with an optional
 * failure text. Its own fields sit in a nested block under key 6 after the base fields, through
 * the same _wbase switch. The requirements property turns the stored ids into requirement objects
 * by asking GameConfig on first use, and caches the result.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class RequirementCombinator : RequirementTemplate {
        public RequirementOperator Operator;
        /// <summary>
        /// Starts as an empty array, not null, so reading it before any data arrives gives zero
        /// ids.
        /// </summary>
        public string[] requirements_id = new string[0];
        
        /// <summary>
        /// Cache for the requirements property. It stays null until a GameConfig is found, so later
        /// reads retry the lookup.
        /// </summary>
        private RequirementTemplate[] _requirements;
        
        [JsonIgnore]
        public RequirementTemplate[] requirements {
            // Once the cache is filled it is never rebuilt, so changing requirements_id afterwards
            // does not change what this property returns.
            get {
                if (_requirements == null) {
                    GameConfig __db = this.GetDb<GameConfig>();
                    if (__db != null) {
                        _requirements = __db.GetRequirementsList(this.requirements_id);
                    }
                }
                return _requirements;
            }
        }
        [DefaultValueAttribute("")]
        public string failText = string.Empty;
        
        private bool _wbase;
        
        public RequirementCombinator() {
        }
        
        public RequirementCombinator(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            if (this._wbase) {
                switch (_key) {
                    case 1: {
                        // The operator arrives as an unsigned integer cast through int into
                        // RequirementOperator.
                        this.Operator = ((RequirementOperator)(((int)(_input.ReadUint()))));
                        break;
                    }
                    case 2: {
                        this.requirements_id = _input.ReadStrings();
                        break;
                    }
                    case 3: {
                        this.failText = _input.ReadString();
                        break;
                    }
                    default: {
                        base.ReadKey(_key, _input);
                        break;
                    }
                }
                return;
            }
            if ((_key == 6)) {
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
                _output.Write(6U, this);
                this._wbase = false;
            }
            else {
                // Operator and the id array are written on every call, even at zero or empty
                // values. failText is written only when it is not the empty string.
                _output.Write(1U, ((uint)(this.Operator)));
                _output.Write(2U, this.requirements_id);
                if ((this.failText != string.Empty)) {
                    _output.Write(3U, this.failText);
                }
            }
        }
    }
}
