/*
 * Carries one optional FloatRange, knockback, serialized as a nested object under key 1.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;
using System.ComponentModel;

namespace com.torvinex.wolf.config
{
    public class StunEffect : RakshaItem
    {
        [DefaultValue((string) null)]
        public FloatRange knockback;

        public StunEffect() {
        }

        public StunEffect(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            case 1:
                knockback = (FloatRange) _input.ReadObject(typeof(FloatRange));
                break;
            default:
                _input.Skip();
                break;
            }
        }
        
        /// <summary>
        /// A null knockback writes nothing, and reading that data back leaves knockback null.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            if (knockback != null) {
                _output.Write(1, knockback);
            }
        }
    }
}
