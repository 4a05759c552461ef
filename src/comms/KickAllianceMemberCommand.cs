/*
 * Removes a member from the alliance after the user confirms and, if they want, writes a comment.
 * KickWithConfirmation shows a text-entry dialog. On submit it enqueues the command with the typed
 * text and reports true to the caller; otherwise it reports false. Execute sends the member's
 * clide and comment and drops the member from the local list straight away. HandleResponse logs an
 * analytics event on success.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.commands;
using comms;

using Debug = UnityEngine.Debug;
using System.Collections.Generic;

namespace comms
{
	public class KickAllianceMemberCommand : WolfServiceCommand
	{
		private AllianceMember member;
		private string comment;
		
		public KickAllianceMemberCommand() : base()
		{
		}
		
		public static void KickWithConfirmation(AllianceMember member, Action<bool> finished = null)
		{
			MessageEntryDialog dialog = MessageEntryDialog.Show(string.Empty, Lang.Tran("alliance-kick-confirm", "playerName", member.Name, "Kick [playerName]"), Lang.Tran("alliance-kick-cta", "Kick"), (MessageEntryDialog obj) =>
			{
				
				if( obj.Submitted == true )
				{
					CreateAndEnqueue(member, obj.InputValue);
					
					if( finished != null )
						finished(true);
				}
				else
				{
					if( finished != null )
						finished(false);
				}
			});
			
			if( dialog )
			{
				// The comment may be left empty; its maximum length comes from the global config.
				dialog.MinLength = 0;
				dialog.MaxLength = (int)Config.Globals.maxKickMemberCommentLength;
			}
		}
	    
		public static void CreateAndEnqueue(AllianceMember memberToKick, string comment=null)
		{
			var item = new KickAllianceMemberCommand();
			item.member = memberToKick;
			item.comment = comment;
			Debug.Log("KickAllianceMemberCommand " + memberToKick.Name + " => " + comment);
			Session.Instance.Network.Enqueue(item);
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			req.kickMember = new ReqKickMember
			{
				clide = member.Clide,
				comment = comment
			};
	        
			// The member leaves the local list when the request is built, before the server
			// answers.
			member.Members.Remove(member);
		}
		
		internal override void HandleResponse(WolfServiceResp resp)
		{
			if( resp.kickMember != null )
			{
				// Any status other than Ok raises an error incident and returns early, skipping
				// base.HandleResponse; a response without a kickMember part goes straight to the
				// base handling.
				if( resp.kickMember.status == RespKickMember.KickStatus.Ok ) 
				{
					var values = new Dictionary<string, string>();
					values["target_clide"] = member.Clide;
					Analytics.TrackEvent("alliance.kick", values);
				}
				else
				{ 
					App.Instance.Errors.Throw(new ErrorIncident(ErrorCategory.Commands, null, "Error kicking " + member.Name));
					return;
				}
			}
			
			base.HandleResponse(resp);
		}
	}
}
