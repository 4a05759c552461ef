/*
 * Changes an alliance member's role, updating the local member before the server answers and
 * handling the reply in a coroutine. StartCoroutine logs the change and runs ChangeRoleTask. That
 * task starts the base Execute(result) coroutine, checks each frame until it finishes, then acts
 * on the status: analytics on Ok, a not-allowed dialog, or an error incident for any other status.
 * Execute(req) saves the previous role, fills the request and applies the new role locally.
 */
using System.Collections;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;

namespace comms {
	public class ChangeAllianceRoleCommand : WolfServiceCommand {

		private AllianceMember member;
		private AllianceRole newRole;
		private AllianceRole oldRole;
		
		public ChangeAllianceRoleCommand() {}	// for reflection
		
		public static Coroutine StartCoroutine(AllianceMember member, AllianceRole newRole) {
			ChangeAllianceRoleCommand command = new ChangeAllianceRoleCommand {
				member = member,
				newRole = newRole
			};
			Debug.Log("Change role of " + member.Name + " (" + member.Clide + ") to " + newRole);
			return Session.Instance.StartCoroutine(command.ChangeRoleTask());
		}
		
		protected override void Execute(WolfServiceReq req) {
			// Saved before the local change so the success analytics can report the role the
			// member had before.
			oldRole = member.Role;
			req.changeRole = new ReqChangeRole { clide = member.Clide, newRole = newRole.GetRoleId() };

			// OnChanged fires only when the role actually differs from the current one.
			if (member.Role != newRole) {
				member.Role = newRole;
				member.OnChanged();
			}
		}

		private IEnumerator ChangeRoleTask() {
			bool isChangingKing = newRole == Config.Globals.allianceCreatorRole;
			WolfServiceResult result = new WolfServiceResult();
			Session.Instance.StartCoroutine(Execute(result));

			// A blocking transition appears only when the new role is the alliance creator role,
			// and it is released once the result has finished.
			Transition.Lock transition = isChangingKing ? Transition.Show() : null;
			while (!result.Finished) {
				yield return null;
			}
			if (transition != null) {
				transition.Release();
			}
			WolfServiceResp resp = result.Response;
			if (resp != null && resp.changeRole != null) {
				if (resp.changeRole.status == RespChangeRole.ChangeStatus.Ok) {
					AllianceMember myMembership = UserProfile.Current.AllianceMembership;
					// After the creator role is handed to someone else, the current user's own
					// membership drops to the default role if it held the creator role.
					if (isChangingKing && myMembership != null && myMembership.Role == Config.Globals.allianceCreatorRole) {
						myMembership.Role = Config.Globals.allianceDefaultRole;
					}
					var parameters = new System.Collections.Generic.Dictionary<string, string>();
					parameters["target_clide"] = member.Clide;
					if (oldRole != null) {
						parameters["target_old_role"] = oldRole.id;
					}
					if (newRole != null) {
						parameters["target_new_role"] = newRole.id;
					}
					Analytics.TrackEvent("alliance.role.update", parameters);
				} else if (resp.changeRole.status == RespChangeRole.ChangeStatus.NotAllowed) {
					BasicDialog.Show(new BasicDialog.DialogData("title-headline-2") {
						Title = Lang.Tran("alliance-changerole-notallowed-title", "Role Change"),
						Headline = Lang.Tran("alliance-changerole-notallowed-healine", "Sorry!"),
						Body = Lang.Tran("alliance-changerole-notallowed", "You are not allowed to make this change.")
					});
				} else {
				 	App.Instance.Errors.Throw(new ErrorIncident(ErrorIncident.ErrorStatus.FailedToAssignAllianceRole,
						null,
						"Error changing role of " + member.Name + " to " + newRole + " status = " + resp.changeRole.status));
					yield break;
				}
			}
		}
	}
}
