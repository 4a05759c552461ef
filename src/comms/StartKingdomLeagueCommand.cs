/*
 * Starts a kingdom league contest. StartCoroutine builds the command for a contest template and
 * runs the shared start coroutine, while the overrides send the template id and read the status
 * and contest from the kingdom league part of the response.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
	public class StartKingdomLeagueCommand : StartContestCommand
	{		
		protected override void Execute(WolfServiceReq req)
		{
			req.startKingdomLeague = new ReqStartKingdomLeague
			{
				contestTemplateId = this.contest.id
			};
		}

		public static Coroutine StartCoroutine(ContestTemplate contest)
		{
			StartKingdomLeagueCommand cmd = new StartKingdomLeagueCommand
			{
				contest = contest
			};
			return Session.Instance.StartCoroutine(cmd.StartContestCoroutine());
		}

		protected override StartStatus getStatus(WolfServiceResp resp)
		{
			return resp.startKingdomLeague.status;
		}
		
		protected override ContestTO getContest(WolfServiceResp resp)
		{
			return resp.startKingdomLeague.contest;
		}
	}
}
