/*
 * Base for commands that start a contest and are marked as RPC. A subclass fills the request in
 * Execute and overrides getStatus and getContest to read its own response fields.
 * StartContestCoroutine shows a quick-load transition while the request runs, then handles the
 * offline case, updates the contest state, and reacts to the start status.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
	public abstract class StartContestCommand : WolfServiceCommand
	{
		internal override bool isRPC { get { return true; } }

		protected ContestTemplate contest;
		private const float DEFAULT_DURATION = 30f;

		/// <summary>
		/// These defaults return an unknown status and no contest, which leads to the failure
		/// dialog.
		/// </summary>
		protected virtual StartStatus getStatus(WolfServiceResp resp)
		{
			return StartStatus.UnknownStartStatus;
		}

		protected virtual ContestTO getContest(WolfServiceResp resp)
		{
			return null;
		}

		protected System.Collections.IEnumerator StartContestCoroutine()
		{
			var transition = Transition.Show (TransitionType.QuickLoad);
			WolfServiceResult result = new WolfServiceResult();
			yield return Session.Instance.StartCoroutine(this.Execute(result));
			// The transition is released before any dialog is shown; a result that is neither
			// offline nor has a response leads to no further action.
			transition.Release ();
			
			if (result.Offline)
			{
				OfflineUtils.ShowOfflineDialog();
			}
			else if (result.Response != null)
			{
				WolfServiceResp resp = result.Response;
				var contestState = getContest(resp);
				var status = getStatus(resp);

				if (contestState != null)
				{
					Session.Instance.Contests.UpdateState(contestState, ContestStateUpdatePeriod.Live);
				}

				if (status == StartStatus.Ok)
				{
					string eventName = Analytics.RetentionMetrics.CONTEST_DECLARE;
					var dict = new System.Collections.Generic.Dictionary<string,string>();
					dict.Add(Analytics.RetentionMetrics.PV_CONTEST, contest.id);
					dict.Add(Analytics.RetentionMetrics.PV_CONTEST_TYPE, contest.type.ToString());
					Analytics.TrackEvent(eventName, dict);
				}
				else if (status == StartStatus.AlreadyStarted)
				{
					Logger.InfoCh(Logger.Ch.Contests, "Contest already started (by someone else?): " + this.contest);
				}
				else
				{
					// The failure text key is built from the lowercased status name, and a generic
					// failure text is used when no translation exists for that key.
					string langkey = "start-contest-fail-" + status.ToString().ToLower();
					Logger.WarnCh(Logger.Ch.Contests, "Contest start failed langkey = " + langkey);
					BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
					                 {
						Title = Lang.Tran("start-contest-fail-title", "Tournament"),
						Headline = Lang.Tran("start-contest-fail-headline", "Sorry!"),
						Body = (Lang.HasTran(langkey, false)) ? Lang.Tran(langkey) : Lang.Tran("start-contest-fail", "Failed")
					});
				}
			}
		}
	}
}
