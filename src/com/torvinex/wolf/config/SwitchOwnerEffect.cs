/*
 * Has no fields of its own: ReadKey skips every key it is given and Write emits nothing, so this
 * class serializes no data.
 */
using UnityEngine;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config
{
    public class SwitchOwnerEffect : RakshaItem
    {
        public SwitchOwnerEffect() {
        }

        public SwitchOwnerEffect(RakshaRoot root) : base(root) {
        }
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            default:
                _input.Skip();
                break;
            }
        }
        
        public override void Write(ProtoOutput _output)
        {
        }
    }
}
