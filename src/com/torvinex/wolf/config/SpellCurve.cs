/*
 * Names a set of per-rarity curves: an id plus an array of SpellCurveForRarity entries, read and
 * written as nested objects under key 2.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class SpellCurve : RakshaItem
    {
        [DefaultValue("")]
        public string id = string.Empty;

        /// <summary>
        /// Starts as an empty array. Write skips key 2 only when this is null, so an empty array is
        /// still passed to Write.
        /// </summary>
        public SpellCurveForRarity[] curvesByRarity = new SpellCurveForRarity[]{};

        public SpellCurve() {
        }

        public SpellCurve(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                id = _input.ReadString();
                break;
            case 2:
                curvesByRarity = (SpellCurveForRarity[]) _input.ReadObjects(typeof(SpellCurveForRarity));
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            if (!string.IsNullOrEmpty(id)) {
                _output.Write(1, id);
            }
            if (curvesByRarity != null) {
                _output.Write(2, curvesByRarity);
            }
        }
    }
}
