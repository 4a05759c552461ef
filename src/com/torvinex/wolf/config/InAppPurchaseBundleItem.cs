/*
 * Pairs a bundle item id with a reward. ReadKey builds the reward from key 10 and skips unknown
 * keys. Write emits the id when it is non-empty and the reward when it is non-null.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    public class InAppPurchaseBundleItem : RakshaItem
    {
        public InAppPurchaseBundleItem()
        {
        }


        public InAppPurchaseBundleItem(RakshaRoot root) : base(root) { }

        [DefaultValue("")]
        public string id = string.Empty;

        [DefaultValue(null)]
        public BaseReward reward;


        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch(_key) {
                case 1:
                    id = _input.ReadString();
                    break;
                case 10:
                    // The concrete reward type is chosen inside BaseReward.ReadAndCreate, not
                    // here.
                    reward = BaseReward.ReadAndCreate( _input );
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

            if (reward != null) {
                _output.Write(10, reward);
            }
        }
    }
}
