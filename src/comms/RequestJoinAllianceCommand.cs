/*
 * Runs a request to join an alliance as a coroutine on the session. It may ask for a join message,
 * leaves the current alliance first if there is one, then sends the service call behind a
 * quick-load transition and reports the result. StartCoroutine sets the alliance before the
 * coroutine starts, and the coroutine sets the message before the call, so Execute builds the
 * request from both fields. On success the profile records a pending membership request; otherwise
 * an error dialog or the offline dialog is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms {
	public class RequestJoinAllianceCommand : WolfServiceCommand {

		private Alliance alliance;
		private string message;

		public static Coroutine StartCoroutine( Alliance alliance ) {
			RequestJoinAllianceCommand cmd = new RequestJoinAllianceCommand();
			cmd.alliance = alliance;
			return Session.Instance.StartCoroutine( cmd.RequestJoinCoroutine() );
		}

		internal override bool isRPC { get { return true; } }

		private IEnumerator RequestJoinCoroutine() {
			// Ask for a message unless the alliance is open to join.
			Dictionary<string,string> langDict = new Dictionary<string,string>() { { "alliance", alliance.Name } };
			message = string.Empty;
			// Only alliances that are not Open ask for a message; for Open ones the message stays
			// the empty string set just above.
			if( alliance.Info.Type != AllianceMembershipType.Open ) {
				MessageEntryDialog dialog = MessageEntryDialog.Show( Lang.Tran("alliance-joinmsg-title",langDict,"Join"), Lang.Tran("alliance-joinmsg-desc",langDict,"Give a message to [alliance]"), Lang.Tran("alliance-joinmsg-send",langDict,"Send") );
				dialog.MinLength = 0;
				dialog.MaxLength = (int)Config.Globals.maxRequestMembershipCommentLength;
				while( !dialog.IsClosed ) yield return null;
				// The input is read before checking Submitted, but a cancelled dialog ends the
				// coroutine here, so nothing is left or sent.
				message = dialog.InputValue;
				if( !dialog.Submitted ) yield break;
			}

			// Leave current alliance if we are on one.
			if( Session.Instance.MyAlliance != null ) {
				yield return LeaveAllianceCommand.StartDepartureSequence();
				// If we are still on an alliance: leave kingdom command failed.
				if( Session.Instance.MyAlliance != null ) yield break;
			}

			Transition.Lock transition = Transition.Show( TransitionType.QuickLoad );

			WolfServiceResult result = new WolfServiceResult();
			yield return Session.Instance.StartCoroutine( Execute( result ) );

			// The transition is released before either outcome is handled, whether or not a
			// response arrived.
			transition.Release();
			// A null Response counts as offline; a response whose requestMembership is missing
			// falls through to the generic failure text.
			if( result.Response != null ) {
				string error = null;
				RespRequestMembership allianceResp = result.Response != null ? result.Response.requestMembership : null;
				if( allianceResp != null && allianceResp.status == RespRequestMembership.RequestMembershipStatus.Ok ) {
					AlertToast.AddToRootUI( Lang.Tran("alliance-join-sent",langDict,"Request to join kingdom has been sent."), 10f );
					Session.Instance.Profile.MembershipRequest = new AllianceMembershipRequestTO(){
						allianceId	= alliance.Id,
						allianceName = alliance.Name,
						status = AllianceMembershipRequestTO.AllianceMembershipStatus.Requested,
						clide = Session.Instance.Profile.Clide
					};
				} else if( allianceResp != null && allianceResp.status == RespRequestMembership.RequestMembershipStatus.Full ) {
					error = Lang.Tran("alliance-join-full",langDict);
				} else if( allianceResp != null && allianceResp.status == RespRequestMembership.RequestMembershipStatus.Closed ) {
					error = Lang.Tran("alliance-join-closed",langDict,"This kingdom is closed for new members.");
				} else {
					error = Lang.Tran("alliance-join-fail",langDict);
				}

				if( !string.IsNullOrEmpty(error) ) {
					BasicDialog.Show( new BasicDialog.DialogData(){
						Type 		= "title-headline-2",
						Body 		= error
					});
				}
			} else {
				OfflineUtils.ShowOfflineDialog();
			}
		}

		/// <summary>
		/// Fills the outgoing request from the alliance and message fields set by the coroutine;
		/// the comment is empty for Open alliances.
		/// </summary>
		protected override void Execute( WolfServiceReq req ) {
			req.requestMembership = new ReqRequestMembership() {
				allianceId 	= alliance.Id,
				comment		= message
			};
		}
	}
}
