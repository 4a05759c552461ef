/*
 * Describes a purchase timeline: an id, a requirement id resolved lazily through GameConfig, an
 * ordered list of step ids resolved to InAppPurchaseTimelineStep objects, and a repeatable flag.
 * ReadKey handles keys 1, 3, 4 and 5 and skips the rest, including 2. Write omits empty ids and a
 * true repeatable flag, but always writes the step ids.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseTimeline : RakshaItem
    {
        public InAppPurchaseTimeline()
        {
        }


        public InAppPurchaseTimeline(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string id = string.Empty;

        [DefaultValue("")]
        public string requirement_id = string.Empty;

        [JsonIgnore]
        public RequirementTemplate requirement {
            get {
                // Returns null without a lookup while requirement_id is empty; a null lookup
                // result is retried on later accesses.
                if( _requirement == null && string.IsNullOrEmpty( requirement_id ) == false ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _requirement = gameConfig.GetRequirementById( requirement_id );
                    }
                }
                
                return _requirement; 
            } 
        }
        private RequirementTemplate _requirement;

        public string[] steps_id = new string[0];

        [JsonIgnore]
        public InAppPurchaseTimelineStep[] steps {
            // Like the bundle item list, there is no emptiness check here. An empty steps_id still
            // triggers the list lookup, and the first non-null result stays cached even if
            // steps_id changes later.
            get {
                if( _steps == null ) {
                    var gameConfig = GetDb<GameConfig>();
                    if( gameConfig != null ) {
                        _steps = gameConfig.GetInAppPurchaseBundleTimelineStepsList( steps_id );
                    }
                }
                
                return _steps; 
            } 
        }
        private InAppPurchaseTimelineStep[] _steps;

        /// <summary>
        /// Starts as true, and only false is written, as key 5. A stream without key 5 therefore
        /// reads back as repeatable.
        /// </summary>
        [DefaultValue(true)]
        public bool repeatable = true;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    id = _input.ReadString();
                    break;
                case 3:
                    requirement_id = _input.ReadString();
                    break;
                case 4:
                    steps_id = _input.ReadStrings();
                    break;
                case 5:
                    repeatable = _input.ReadBool();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if (string.IsNullOrEmpty(id) == false) {
                _output.Write(1, id);
            }

            if (string.IsNullOrEmpty(requirement_id) == false) {
                _output.Write(3, requirement_id);
            }

            // Written without a guard, unlike the other fields in this method.
            _output.Write(4, steps_id);
            if (repeatable != true) {
                _output.Write(5, repeatable);
            }
        }
    }
}
