/*
 * Starts a personal tournament contest. StartCoroutine builds the command for a contest template
 * and runs the shared start coroutine, while the overrides send the template id and read the
 * status and contest from the personal tournament part of the response.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
	public class StartPersonalTournamentCommand : StartContestCommand
	{
		protected override void Execute(WolfServiceReq req)
		{
			req.startPersonalTournament = new ReqStartPersonalTournament
			{
				contestTemplateId = this.contest.id
			};
		}

		public static Coroutine StartCoroutine(ContestTemplate contest)
		{
			StartPersonalTournamentCommand cmd = new StartPersonalTournamentCommand
			{
				contest = contest
			};
			return Session.Instance.StartCoroutine(cmd.StartContestCoroutine());
		}

		protected override StartStatus getStatus(WolfServiceResp resp)
		{
			return resp.startPersonalTournament.status;
		}

		protected override ContestTO getContest(WolfServiceResp resp)
		{
			return resp.startPersonalTournament.contest;
		}
	}
}
