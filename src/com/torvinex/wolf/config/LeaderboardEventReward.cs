/*
 * Describes one reward band of a leaderboard event, bounded by rank and point limits, with the
 * rewards named by id strings. ReadKey and Write share the key numbers 3, 4, 6, 7 and 8, and keys
 * 1, 2 and 5 are neither read nor written.
 */
namespace com.torvinex.wolf.config {
    using System.Runtime.CompilerServices;

    using UnityEngine;
    using raksha;
    using System.ComponentModel;

    public class LeaderboardEventReward : RakshaItem {
        [System.ComponentModel.DefaultValueAttribute((int) 0)]
        public int minRank;
        [System.ComponentModel.DefaultValueAttribute((int) 0)]
        public int maxRank;
        [System.ComponentModel.DefaultValueAttribute((int) 0)]
        public int minPoints;
        [System.ComponentModel.DefaultValueAttribute((int) 0)]
        public int maxPoints;
        public string[] eventRewardIds = new string[0];

        public LeaderboardEventReward() {
        }

        public LeaderboardEventReward(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                // Key numbers are not consecutive, so a new field needs a number that is unused
                // both here and in Write.
                case 3:
                    this.minRank = _input.ReadIntZ();
                    break;
                case 4:
                    this.maxRank = _input.ReadIntZ();
                    break;
                case 6:
                    this.eventRewardIds = _input.ReadStrings();
                    break;
                case 7:
                    this.minPoints = _input.ReadIntZ();
                    break;
                case 8:
                    this.maxPoints = _input.ReadIntZ();
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            if ((this.minRank != 0)) {
                _output.WriteZ(3, this.minRank);
            }
            if ((this.maxRank != 0)) {
                _output.WriteZ(4, this.maxRank);
            }
            // The id array is passed to Write with no null or emptiness check. The int fields, by
            // contrast, are skipped at zero and come back as 0 when absent.
            _output.Write(6, this.eventRewardIds);
            if ((this.minPoints != 0)) {
                _output.WriteZ(7, this.minPoints);
            }
            if ((this.maxPoints != 0)) {
                _output.WriteZ(8, this.maxPoints);
            }
        }
    }
}
