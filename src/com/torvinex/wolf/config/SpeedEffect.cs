/*
 * Carries two float multipliers, one for walking and one for casting, serialized under keys 1 and
 * 2.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class SpeedEffect : RakshaItem
    {
        /// <summary>
        /// Defaults to 0, not 1. A value of 0 is omitted by Write and comes back as 0 from this
        /// initializer when read.
        /// </summary>
        [DefaultValue(0.0f)]
        public float walkSpeedMulti = 0.0f;
        [DefaultValue(0.0f)]
        public float castSpeedMulti = 0.0f;

        public SpeedEffect() {
        }

        public SpeedEffect(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                walkSpeedMulti = _input.ReadFloat();
                break;
            case 2:
                castSpeedMulti = _input.ReadFloat();
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
            if (walkSpeedMulti != 0.0f)
            {
                _output.Write(1, walkSpeedMulti);
            }
            if (castSpeedMulti != 0.0f)
            {
                _output.Write(2, castSpeedMulti);
            }
        }
    }
}
