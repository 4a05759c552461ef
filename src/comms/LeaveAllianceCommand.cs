/*
 * Takes the user out of their alliance; a creator-role holder is first asked to pass the crown to
 * another member. DepartureSequence stops without enqueueing when there is no membership. It
 * enqueues at once for other roles or for a creator with no other members. Otherwise it loads
 * members if needed, shows a warning dialog, then a member list whose selection sets the successor
 * and enqueues. Execute clears alliance chats, keeps the alliance id and name for analytics, and
 * clears the local membership before the server replies.
 */
using UnityEngine;
using System.Collections;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;
using comms;

using Debug = UnityEngine.Debug;
using System.Collections.Generic;

namespace comms
{
	public class LeaveAllianceCommand : WolfServiceCommand
	{
		string allianceId;
		string allianceName;
		string successorKing;

		public LeaveAllianceCommand() : base()
		{
		}

		public static Coroutine StartDepartureSequence()
		{
			var command = new LeaveAllianceCommand();
			return Session.Instance.StartCoroutine(command.DepartureSequence());
		}

		private IEnumerator DepartureSequence()
		{
			UserProfile profile = UserProfile.Current;

			if( profile.AllianceMembership == null)
			{
				yield break;
			}

			AllianceRole role = profile.AllianceMembership.Role;

			if (role == AllianceUtils.GetCreatorRole())
			{
				AllianceMembers members = profile.AllianceMembership.Members;
				if( !members.Loaded )
				{
					Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);
					// Both the success and the failure callback set loaded, so the wait below ends
					// either way.
					bool loaded = false;
					members.Load(() =>
					{
						loaded = true;
					}, 
					() => 
					{
						loaded = true;
					}, -1 );

					while( !loaded )
					{
						yield return null;
					}

					transition.Release();
				}

				// Every member except the user can be chosen as successor.
				List<AllianceMember> otherMembers = members.AllMembers.FindAll( m => m.Clide != profile.Clide );
				if (otherMembers.Count > 0)
				{
					var dlg = BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
					{
						Title = Lang.Tran("alliance-kingleave-title", "Abdicate Crown"),
						Headline = Lang.Tran("alliance-kingleave-headline", "Are you sure?"),
						Body = Lang.Tran("alliance-kingleave-desc"),
					});

					// The member list is shown only after this warning dialog has closed.
					while( !dlg.IsClosed )
						yield return null;

					// Picking a member closes the list, stores their clide as successorKing and
					// enqueues this command; closing the list without a pick ends the sequence
					// with nothing enqueued.
					SingleLeaderboardDialog leaderboard = SingleLeaderboardDialog.Show();
					//-- leaderboardType is not important, as we are setting the leaderboard with alliance members
					leaderboard.SetMembersLeaderboard( otherMembers, (LeaderboardItem leaderboardItem) =>
					{
						leaderboard.Close();
						comms.AllianceMember kingAlliance = leaderboardItem.allianceMember;
						successorKing = kingAlliance.Clide;
						Session.Instance.Network.Enqueue(this);
					}, LeaderboardType.UnknownLeaderboard);

					while( !leaderboard.IsClosed)
						yield return null;
				}
				else
				{
					Session.Instance.Network.Enqueue(this);
				}
			}
			else
			{
				Session.Instance.Network.Enqueue(this);
			}
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			// Alliance chats are cleared as soon as the request is built, whatever the server
			// later answers.
			Session.Instance.Chat.ClearAllianceChats();

			if (Session.Instance.MyAlliance != null )
			{
				allianceId = Session.Instance.MyAlliance.Id;
				allianceName = Session.Instance.MyAlliance.Name;
			}

			req.leaveAlliance = new ReqLeaveAlliance();

			// newKing is set only when a successor was picked in DepartureSequence.
			if (!string.IsNullOrEmpty(successorKing))
			{
				req.leaveAlliance.newKing = successorKing;
			}
			
			if( Session.Instance.Profile != null )
	            Session.Instance.Profile.AllianceMembership = null;
		}
		
		internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);
			  
			// Analytics runs only on an OK status, after the base handling; the id and name stay
			// null if no alliance was known when Execute ran.
			if (resp.status == RespStatus.OK )
			{
				var values = new Dictionary<string, string>();
				values.Add("alliance_id", allianceId);
				values.Add("alliance_name", allianceName);
				Analytics.TrackEvent("alliance.leave", values);
			}
		}
	}
}
