/*
 * Asks the server for the reward data of one leaderboard event and one points event by copying
 * both ids into a ReqLeaderboardEventRewardData on the outgoing request.
 */
using UnityEngine;
using GameBonusType = com.torvinex.wolf.config.GameBonusType;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

namespace comms
{
    internal class GetLeaderboardEventRewardDataCommand : WolfServiceCommand
    {
        /// <summary>
        /// Both ids start as the empty string, so an id the caller never sets is sent as empty, not
        /// null.
        /// </summary>
        public string LeaderboardEventId = string.Empty;
        public string PointsEventId = string.Empty;

        public GetLeaderboardEventRewardDataCommand()
        {
        }

        protected override void Execute(WolfServiceReq req)
        {
            var reqLeaderboardRewardData = new ReqLeaderboardEventRewardData();
            reqLeaderboardRewardData.leaderboardEventId = LeaderboardEventId;
            reqLeaderboardRewardData.pointsEventId = PointsEventId;
            req.leaderboardEventRewards = reqLeaderboardRewardData;
        }
    }
}
