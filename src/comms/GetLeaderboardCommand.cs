/*
 * Requests one page of a leaderboard. The public fields default to the alliance-score board,
 * offset 0 and 20 entries, and are set before the command runs.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;


namespace comms
{
	/// <summary>
	/// requests the leaderboard.
	/// </summary>
	class GetLeaderboardCommand : WolfServiceCommand
    {
        public LeaderboardType Type = LeaderboardType.LTAllianceScore;
		public int Offset = 0;
		public int Count = 20;
        public string LeaderboardEventId = string.Empty;
        public string PointsEventId = string.Empty;
        public string RelicId = string.Empty;

		protected override void Execute(WolfServiceReq req)
		{
			ReqLeaderboard cmd = new ReqLeaderboard();
			cmd.type = this.Type;
            cmd.offset = this.Offset;
            cmd.pointsEventId = this.PointsEventId;

            // relicId is sent only when it is non-empty, whereas pointsEventId is always copied.
            if (!string.IsNullOrEmpty(this.RelicId))
            {
                cmd.relicId = this.RelicId;
            }
			// A count of zero or less leaves the request's count at its own default.
			if (Count > 0)
                cmd.count = Count;
			req.leaderboard = cmd;
			return;
        }
    }
}
