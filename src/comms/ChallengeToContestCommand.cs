/*
 * Sends an alliance contest challenge and reports the outcome to the player. StartCoroutine builds
 * a command for the target alliance and template and starts ChallengeToContestCoroutine on the
 * session, which waits on the base Execute(result) coroutine instead of using the network queue.
 * It then shows a toast or a dialog based on the response status. Execute(req) only fills the
 * request with the alliance id and the template id.
 */
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms {
	public class ChallengeToContestCommand : WolfServiceCommand {

		private string targetAlliance;
		private ContestTemplate contestTemplate;
		private RespChallengeToContest challengeResp;

		public ChallengeToContestCommand() {}

		public ChallengeToContestCommand(string targetAlliance, ContestTemplate contestTemplate) {
			this.targetAlliance = targetAlliance;
			this.contestTemplate = contestTemplate;
		}
		
		protected override void Execute(WolfServiceReq req){
			req.challengeToContest = new ReqChallengeToContest { allianceId = targetAlliance, contestTemplateId = contestTemplate.id };
		}

		public static UnityEngine.Coroutine StartCoroutine(string targetAlliance, ContestTemplate contestTemplate) {
			var command = new ChallengeToContestCommand(targetAlliance, contestTemplate);
			return Session.Instance.StartCoroutine(command.ChallengeToContestCoroutine());
		}

		private IEnumerator ChallengeToContestCoroutine() {
			var result = new WolfServiceResult();

			yield return Session.Instance.StartCoroutine(Execute(result));

			// An offline result shows the offline dialog in place of any status handling, and the
			// coroutine ends.
			if (result.Offline) {
				OfflineUtils.ShowOfflineDialog();
				yield break;
			}

			// A missing response or a missing challenge entry counts as Unknown, which falls
			// through to the generic failure dialog below.
			RespChallengeToContest.ChallengeStatus? status = result.Response != null && result.Response.challengeToContest != null ? result.Response.challengeToContest.status : RespChallengeToContest.ChallengeStatus.Unknown;
			if (status == RespChallengeToContest.ChallengeStatus.Ok) {
				AlertToast.AddToRootUI(Lang.Tran("challenge-alliance-ok", "Alliance has been challenged!"), 10);
			} else if (status == RespChallengeToContest.ChallengeStatus.TargetAlreadyInContest) {
				BasicDialog.Show(new BasicDialog.DialogData("title-headline-1") {
					Title = Lang.Tran("challenge-alliance-already-in-contest-title", "Challenge Alliance"),
					Headline = Lang.Tran("challenge-alliance-already-in-contest-headline", "Are you sure?"),
					Body = Lang.Tran("challenge-alliance-already-in-contest", "Alliance is already in a contest")
				});
			} else {
				BasicDialog.Show(new BasicDialog.DialogData("title-headline-1") {
					Title = Lang.Tran("challenge-alliance-fail-title", "Challenge Alliance"),
					Headline = Lang.Tran("challenge-alliance-fail-headline", "Are you sure?"),
					Body = Lang.Tran("challenge-alliance-fail", "Failed to challenge alliance")
				});
			}
		}
	}
}
