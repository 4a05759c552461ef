/*
 * Wait step of a purchase timeline. It adds a requirement id, resolved lazily through GameConfig,
 * and carries it inside key 11 using the same flag-based nesting as the bundle step.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseTimelineStepWait : InAppPurchaseTimelineStep
    {
        public InAppPurchaseTimelineStepWait()
        {
        }


        public InAppPurchaseTimelineStepWait(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string waitUntil_id = string.Empty;

        [JsonIgnore]
        public RequirementTemplate waitUntil {
            get {
                // While waitUntil_id is empty, this returns null without touching GameConfig.
                if( _waitUntil == null && string.IsNullOrEmpty( waitUntil_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _waitUntil = gameConfig.GetRequirementById( waitUntil_id );
                    }
                }
                
                return _waitUntil; 
            } 
        }
        private RequirementTemplate _waitUntil;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            // Inside key 11, key 1 is waitUntil_id, and other keys go to the base ReadKey.
            if (_wbase) {
                switch(_key) {
                    case 1:
                        waitUntil_id = _input.ReadString();
                        break;
                    default:
                        base.ReadKey(_key, _input);
                        break;
                }
            } else {
                if (_key == 11) {
                    _wbase = true;
                    _input.ReadObject( this );
                    _wbase = false;
                } else {
                    base.ReadKey(_key, _input);
                }
            }
        }

        public override void Write(ProtoOutput _output) {
            // Writes the base fields first, then this object again as key 11 with the flag set, so
            // the nested call writes only waitUntil_id.
            if (!_wbase) {
                base.Write(_output);
                _wbase = true;
                _output.Write(11, this);
                _wbase = false;
            } else {
                if (string.IsNullOrEmpty(waitUntil_id) == false) {
                    _output.Write(1, waitUntil_id);
                }
            }
        }

        /// <summary>
        /// Set only while a nested key 11 is being read or written.
        /// </summary>
        private bool _wbase;
    }
}
