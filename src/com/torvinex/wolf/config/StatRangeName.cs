/*
 * Pairs a stat name and a FloatRange with a text, stored under keys 1 to 3; valueRange is read and
 * written as a nested object.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class StatRangeName : RakshaItem
    {
        [DefaultValue("")]
        public string statName = string.Empty;
        /// <summary>
        /// When this is null, Write omits key 2, and reading that data leaves the field null.
        /// </summary>
        [DefaultValue((string) null)]
        public FloatRange valueRange;
        [DefaultValue("")]
        public string statValueText = string.Empty;

        public StatRangeName() {
        }

        public StatRangeName(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                statName = _input.ReadString();
                break;
            case 2:
                valueRange = (FloatRange) _input.ReadObject(typeof(FloatRange));
                break;
            case 3:
                statValueText = _input.ReadString();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            // Written whenever statName is not exactly the empty string.
            if (statName != string.Empty)
            {
                _output.Write(1, statName);
            }
            if (valueRange != null) {
                _output.Write(2, valueRange);
            }
            if (statValueText != string.Empty)
            {
                _output.Write(3, statValueText);
            }
        }
    }
}
