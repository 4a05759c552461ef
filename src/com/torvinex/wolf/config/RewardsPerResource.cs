/*
 * Pairs a Resource amount with an array of rewards. The reward array is read as a list of objects
 * through BaseReward.ReadAndCreate. Keys 1 and 3 carry the two fields, and any other key is
 * skipped on read.
 */
using System.ComponentModel;
using raksha;
using JsonFx.Json;

namespace com.torvinex.wolf.config {
    public class RewardsPerResource : RakshaItem {
        [DefaultValueAttribute(null)]
        public Resource donationFraction;
        /// <summary>
        /// Starts as an empty array, so a record without key 3 yields zero rewards rather than
        /// null.
        /// </summary>
        public BaseReward[] rewardsPerFraction = new BaseReward[0];
        
        public RewardsPerResource() {
        }
        
        public RewardsPerResource(RakshaRoot root) : 
                base(root) {
        }
        
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1: {
                    this.donationFraction = ((Resource)(_input.ReadObject(typeof(Resource))));
                    break;
                }
                case 3: {
                    // ReadObjects receives BaseReward.ReadAndCreate, so each element is built by
                    // that method rather than by constructing BaseReward directly.
                    this.rewardsPerFraction = ((BaseReward[])(_input.ReadObjects(typeof(BaseReward), BaseReward.ReadAndCreate)));
                    break;
                }
                default: {
                    _input.Skip();
                    break;
                }
            }
        }
        
        public override void Write(ProtoOutput _output) {
            if ((this.donationFraction != null)) {
                _output.Write(1U, this.donationFraction);
            }
            // Each field is written only when it is not null. An empty reward array is still
            // non-null and is passed to Write.
            if ((this.rewardsPerFraction != null)) {
                _output.Write(3U, this.rewardsPerFraction);
            }
        }
    }
}
