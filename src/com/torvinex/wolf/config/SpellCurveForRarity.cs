/*
 * Holds min, max and curve values for a damage multiplier and an effect-time multiplier, all
 * floats defaulting to 1. ReadKey and Write map them to keys 1 to 6 in field order.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class SpellCurveForRarity : RakshaItem
    {
        /// <summary>
        /// Every field here defaults to 1f, so Write omits a field only when it equals exactly 1f;
        /// an omitted field is read back as 1f from its initializer.
        /// </summary>
        [DefaultValue(1f)]
        public float damageMultiplierMin = 1f;
        [DefaultValue(1f)]
        public float damageMultiplierMax = 1f;
        [DefaultValue(1f)]
        public float damageMultplierCurve = 1f;
        [DefaultValue(1f)]
        public float effectTimeMultiplierMin = 1f;
        [DefaultValue(1f)]
        public float effectTimeMultiplierMax = 1f;
        [DefaultValue(1f)]
        public float effectTimeMultiplierCurve = 1f;

        public SpellCurveForRarity() {
        }

        public SpellCurveForRarity(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                damageMultiplierMin = _input.ReadFloat();
                break;
            case 2:
                damageMultiplierMax = _input.ReadFloat();
                break;
            case 3:
                damageMultplierCurve = _input.ReadFloat();
                break;
            case 4:
                effectTimeMultiplierMin = _input.ReadFloat();
                break;
            case 5:
                effectTimeMultiplierMax = _input.ReadFloat();
                break;
            case 6:
                effectTimeMultiplierCurve = _input.ReadFloat();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        /// <summary>
        /// Example: min 0.8, max 1.2 and everything else 1 writes only key 1 with 0.8 and key 2
        /// with 1.2. Reading that data restores the four 1f values from the initializers. Any float
        /// that is not exactly 1f, such as 1.0000001, is written.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (damageMultiplierMin != 1f)
            {
                _output.Write(1, damageMultiplierMin);
            }
            if (damageMultiplierMax != 1f)
            {
                _output.Write(2, damageMultiplierMax);
            }
            if (damageMultplierCurve != 1f)
            {
                _output.Write(3, damageMultplierCurve);
            }
            if (effectTimeMultiplierMin != 1f)
            {
                _output.Write(4, effectTimeMultiplierMin);
            }
            if (effectTimeMultiplierMax != 1f)
            {
                _output.Write(5, effectTimeMultiplierMax);
            }
            if (effectTimeMultiplierCurve != 1f)
            {
                _output.Write(6, effectTimeMultiplierCurve);
            }
        }
    }
}
