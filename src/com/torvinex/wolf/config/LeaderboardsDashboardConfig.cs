/*
 * Wraps the list of leaderboard dashboard entries as one item whose only field, key 1, carries the
 * array read as LeaderboardDashboardConfig objects.
 */
namespace com.torvinex.wolf.config {
    using com.torvinex.wolf.config;
    using raksha;

    public class LeaderboardsDashboardConfig : RakshaItem {
        public LeaderboardDashboardConfig[] leaderboards = new LeaderboardDashboardConfig[0];

        public LeaderboardsDashboardConfig() {
        }

        public LeaderboardsDashboardConfig(RakshaRoot root) : base(root) {
        }

        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
                case 1:
                    this.leaderboards = ((LeaderboardDashboardConfig[]) _input.ReadObjects(typeof(LeaderboardDashboardConfig)));
                    break;
                default:
                    _input.Skip();
                    break;
            }
        }

        public override void Write(ProtoOutput _output) {
            // A null array is skipped rather than written, and reading then leaves the empty-array
            // initializer in place.
            if ((this.leaderboards != null)) {
                _output.Write(1, ((ProtoItem[]) this.leaderboards));
            }
        }
    }
}
