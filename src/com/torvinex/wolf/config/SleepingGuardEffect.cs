/*
 * Holds two ability references and a range. sleepingAbility and awakingAbility are both resolved
 * through GetAbilityById from their id strings and cached after the first non-null result, while
 * awakeRange is plain data. ReadKey and Write use keys 1 to 3 in field order.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class SleepingGuardEffect : RakshaItem
    {
        /// <summary>
        /// Cache for sleepingAbility. awakingAbility has its own cache, so both ids may name the
        /// same ability without sharing state.
        /// </summary>
        protected AbilityTemplate _sleepingAbility;
        [DefaultValue("")]
        public string sleepingAbility_id = string.Empty;
        [JsonIgnore]
        public AbilityTemplate sleepingAbility {
            get {
                if ((_sleepingAbility == null) && (!string.IsNullOrEmpty(sleepingAbility_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _sleepingAbility = cfg.GetAbilityById(sleepingAbility_id);
                    }
                }
                return _sleepingAbility;
            }
        }

        /// <summary>
        /// A value of exactly 0 is not written; on read the field then stays 0 from this
        /// initializer, so 0 and absent mean the same.
        /// </summary>
        [DefaultValue(0.0f)]
        public float awakeRange = 0.0f;

        protected AbilityTemplate _awakingAbility;
        [DefaultValue("")]
        public string awakingAbility_id = string.Empty;
        [JsonIgnore]
        public AbilityTemplate awakingAbility {
            get {
                if ((_awakingAbility == null) && (!string.IsNullOrEmpty(awakingAbility_id))) {
                    var cfg = GetDb<GameConfig>();
                    if (cfg != null) {
                        _awakingAbility = cfg.GetAbilityById(awakingAbility_id);
                    }
                }
                return _awakingAbility;
            }
        }

        public SleepingGuardEffect() {
        }

        public SleepingGuardEffect(RakshaRoot root) : base(root) {
        }
        /// <summary>
        /// Key 2 is read as a float to match Write, and unknown keys are skipped.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                sleepingAbility_id = _input.ReadString();
                break;
            case 2:
                awakeRange = _input.ReadFloat();
                break;
            case 3:
                awakingAbility_id = _input.ReadString();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(sleepingAbility_id)) {
                _output.Write(1, sleepingAbility_id);
            }
            if (awakeRange != 0.0f)
            {
                _output.Write(2, awakeRange);
            }
            if (!string.IsNullOrEmpty(awakingAbility_id)) {
                _output.Write(3, awakingAbility_id);
            }
        }
    }
}
