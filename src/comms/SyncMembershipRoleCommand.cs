/*
 * Checks the player's alliance role against the server. The request carries no data.
 * HandleResponse compares the returned role id with the local member's role and, when they differ,
 * replaces the local role with the config entry for the server's id. Every path then hands the
 * response to the base handler.
 */
using System;
using UnityEngine;
using com.torvinex.unity;
using com.torvinex.wolf.commands;
using config = com.torvinex.wolf.config;
using Logger = SAUnity.Logger;

namespace comms
{
	public class SyncMembershipRoleCommand : WolfServiceCommand
	{

		public SyncMembershipRoleCommand() : base()
		{
		}

        public static void CreateAndEnqueue()
        {
			SyncMembershipRoleCommand command = new SyncMembershipRoleCommand();
		    Session.Instance.Network.Enqueue(command);
        }
        
        protected override void Execute(WolfServiceReq req)
		{
		    req.syncAllianceMembership = new ReqSyncAllianceMembership();
		}

        internal override void HandleResponse(WolfServiceResp resp)
		{
            RespSyncAllianceMembership r = resp.syncAllianceMembership;

            // A missing response part or an empty role leaves the local role untouched.
            if (r != null && !String.IsNullOrEmpty(r.role))
            {
                UserProfile profile = Session.Instance.Profile;
                AllianceMember member = profile.AllianceMembership;

                if (member != null)
                {
                    if (AllianceUtils.GetRoleId(member.Role) != r.role)
                    {
                        Logger.Warn("SyncMembershipRoleCommand resp: Role did not match, going to force set to what server responded.");
                        config.AllianceRole role = Config.Shared.GetAllianceRoleConfigById(r.role);
                        // A role id with no config entry leaves the mismatched local role in
                        // place, with only the warning logged.
                        if (role != null)
                        {
                            member.Role = role;
                        }
                    }
                    else
                    {
                        // OK!
                    }
                }
                else
                {
                    Logger.Warn("SyncMembershipRoleCommand resp: but I am no longer in alliance.");
                }
            }

			base.HandleResponse(resp);
		}
	}
}
