/*
 * Joins an alliance through the network queue. Execute clears the local alliance chat history and
 * requests membership. When the reply carries an alliance, HandleResponse loads it into the
 * session, adds the player with the default role, and loads the contests and event scores, all
 * before the base handler runs.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
namespace comms {
	public class ClaimMembershipCommand : WolfServiceCommand {
		
		private string allianceId;
		
		public ClaimMembershipCommand() {}	// for reflection
		
		public static void CreateAndEnqueue(string allianceId) {
			ClaimMembershipCommand command = new ClaimMembershipCommand();
			command.allianceId = allianceId;
			
			Session.Instance.Network.Enqueue(command);
		}
		
		protected override void Execute(WolfServiceReq req){
			// clear chat history
			Session.Instance.Chat.ClearAllianceChats();
			req.claimMembership = new ReqClaimMembership {
				allianceId = allianceId
			};
		}

		
		#region Response Handling
		
		internal override void HandleResponse(WolfServiceResp resp)
		{
			// The claim membership response can contain multiple things now
			RespClaimMembership claimMem = resp.claimMembership;
			// A reply without alliance data skips every local update and goes straight to the base
			// handling.
			if(claimMem.alliance != null) {
				UserProfile profile = Session.Instance.Profile;
				AllianceTO allianceData = claimMem.alliance;
				Alliance alliance = Session.Instance.Alliances.PopulateFromTO(allianceData, true);
				alliance.Members.Add(profile, AllianceUtils.GetDefaultRole());
				profile.Contests.PopulateFromTOs(claimMem.contests);
				Session.Instance.EventScores.PopulateFromTO(claimMem.eventScore);
			}
			base.HandleResponse(resp);
		}
		#endregion

	}

}
