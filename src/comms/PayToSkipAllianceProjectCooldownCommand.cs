/*
 * Pays to clear the local player's donation cooldown on an alliance project. CreateAndEnqueue
 * queues the command with the template id, the payment and an optional callback. Execute spends
 * the payment and zeroes the cooldown in the local profile, then fills the request. HandleResponse
 * runs the callback after the base handling.
 */
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;
using UnityEngine;


namespace comms
{
    class PayToSkipAllianceProjectCooldownCommand : WolfServiceCommand
    {
        /// <summary>
        /// Starts as a no-op so HandleResponse can call it with no null check. CreateAndEnqueue
        /// replaces it only with a non-null callback.
        /// </summary>
        private Action completeAction = () => { }; //Noop default
        private Resource paid;
        private string projectId;

        public static PayToSkipAllianceProjectCooldownCommand CreateAndEnqueue(AllianceProjectTemplate template,
            Resource paid, Action _completeAction = null)
        {
            PayToSkipAllianceProjectCooldownCommand cmd = new PayToSkipAllianceProjectCooldownCommand()
                                                              {paid = paid, projectId = template.id};
            if (_completeAction != null)
            {
                cmd.completeAction = _completeAction;
            }
            Session.Instance.Network.Enqueue(cmd);
            return cmd;
        }

        protected override void Execute(WolfServiceReq req)
        {
            DoIt();

            req.payToSkipProjectDonation = new ReqPayToSkipProjectDonation { projectTemplateId = projectId, spent = paid };
        }

        private void DoIt()
        {
            UserProfile profile = Session.Instance.Profile;
            profile.Resources.Spend(paid);

            // If the project or this player's donation entry is not found, the spend above is the
            // only local change.
            AllianceProjectStatus projectStatus = profile.Alliance.Projects.States.Find(s => s.Template.id == projectId);
            if (projectStatus != null)
            {
                AllianceProjectDonationTO donation =
                    projectStatus.Donations.Find(d => d.clide == profile.Clide);
                if (donation != null)
                {
                    // Setting the timestamp to zero clears the cooldown in the local copy before
                    // the server replies.
                    donation.cooldownTimestamp = 0;
                }
            }
        }

        internal override void HandleResponse(WolfServiceResp resp)
        {
            base.HandleResponse(resp);

            completeAction();
        }
    }
}
