/*
 * Requests the detail of one alliance's entry in a leaderboard event by putting the alliance id
 * and the event id on the outgoing request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;
using IEnumerator = System.Collections.IEnumerator;

namespace comms
{
    internal class GetLeaderboardItemDetailCommand : WolfServiceCommand
    {
        /// <summary>
        /// Neither id has a default, so an id the caller leaves unset is still null when Execute
        /// copies it onto the request.
        /// </summary>
        public string AllianceId;
        public string LeaderboardEventId;

        public GetLeaderboardItemDetailCommand()
        {
        }

        protected override void Execute(WolfServiceReq req)
        {
            var reqLeaderboardItemDetail = new ReqLeaderboardItemDetail();
            reqLeaderboardItemDetail.allianceId = AllianceId;
            reqLeaderboardItemDetail.leaderboardEventId = LeaderboardEventId;
            req.leaderboardItemDetail = reqLeaderboardItemDetail;
        }
    }
}
