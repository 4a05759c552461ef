/*
 * Starts donations for a relic after checking its registration requirements and fee. When a check
 * fails, StartRelicDonations passes FAILED_REQUIREMENTS or NOT_ENOUGH_RESOURCES to the callback.
 * Otherwise DoStartRelicDonations shows a quick-load transition, queues the command and asks the
 * network to send soon. Execute sends the relic id and fee and spends the fee locally.
 * HandleResponse refunds the fee when the server status is not Ok, hides the transition and
 * reports OK or FAIL.
 */
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.logger;
using UnityEngine;

namespace comms
{
    class ReqStartRelicDonationsCommand : WolfServiceCommand
    {
        public enum eStartRelicDonationsResult
        {
            OK,
            NOT_ENOUGH_RESOURCES,
            FAILED_REQUIREMENTS,
            FAIL,
        }

        private RelicData relic;
        private Resource resource;
        private Transition.Lock transitionLock;
        /// <summary>
        /// Defaults to a no-op, but DoStartRelicDonations assigns the caller's callback, which may
        /// be null; hence the null check in HandleResponse.
        /// </summary>
        private Action<eStartRelicDonationsResult> completeAction = a => { };

        public static void StartRelicDonations(RelicData relicData, Action<eStartRelicDonationsResult> complete)
        {
            //Check requirements
            if (relicData.relicType.registrationRequirements == null ||
                (relicData.relicType.registrationRequirements != null && Requirements.Eval(relicData.relicType.registrationRequirements)))
            {
                //Check can afford
                Resource cost = relicData.relicType.registrationFee;
                // With no fee, the donations start without any resource check, and Execute spends
                // nothing.
                if (cost == null)
                {
                    //If there is no cost associated with relic donations, allow it. 
                    DoStartRelicDonations(relicData, complete);
                }
                else
                {
                    // Requirements.Act reports through its callback whether the fee can be met.
                    // Only a successful result starts the donations.
                    Requirements.Act(cost, result =>
                    {
                        if (result.Success)
                        {
                            DoStartRelicDonations(relicData, complete);
                        }
                        else
                        {
                            if (complete != null)
                            {
                                complete(eStartRelicDonationsResult.NOT_ENOUGH_RESOURCES);
                            }
                        }
                    });
                }
            }
            else
            {
                //Failed requirements
                if (complete != null)
                {
                    complete(eStartRelicDonationsResult.FAILED_REQUIREMENTS);
                }
            }
        }
        private static ReqStartRelicDonationsCommand DoStartRelicDonations(RelicData relicData, Action<eStartRelicDonationsResult> complete)
        {
            ReqStartRelicDonationsCommand cmd = new ReqStartRelicDonationsCommand()
                                                    {
                                                        completeAction = complete,
                                                        relic = relicData,
                                                        resource = relicData.relicType.registrationFee
                                                    };
            cmd.ShowTransition();
            Session.Instance.Network.Enqueue(cmd);
            // Asks for an early send, because the transition stays up until HandleResponse runs.
            Session.Instance.Network.FlushASAP();
            return cmd;
        }

        protected override void Execute(WolfServiceReq req)
        {
            ReqStartRelicDonations reqStartRelicDonations = new ReqStartRelicDonations
                                                                {relicId = relic.id, fee = relic.relicType.registrationFee};
            req.startRelicDonations = reqStartRelicDonations;

            //Spend Client Side
            if (resource != null)
            {
                // The fee is taken before the server replies. HandleResponse adds it back if the
                // start fails.
                Session.Instance.Profile.Resources.Spend(resource);
            }
        }

        internal override void HandleResponse(WolfServiceResp resp)
        {
            base.HandleResponse(resp);
            eStartRelicDonationsResult result = eStartRelicDonationsResult.OK;
            // Any status other than Ok counts as a failure: the fee is returned and the caller
            // gets FAIL.
            if (resp.startRelicDonations.status != StartStatus.Ok)
            {
                if (resource != null)
                {
                    //Return cost if there was one
                    Session.Instance.Profile.Resources.Add(resource);
                }

                Logger.InfoCh("contests", "ReqStartRelicDonationsCommand Error, status = " + resp.status);
                result = eStartRelicDonationsResult.FAIL;
            }

            // The transition is hidden on both success and failure, before the callback runs.
            HideTransition();
            if (completeAction != null)
            {
                completeAction(result);
            }
        }

        private void ShowTransition()
        {
            // Releases any earlier lock first, so the command holds at most one lock at a time.
            HideTransition();
            transitionLock = Transition.Show(TransitionType.QuickLoad);
        }

        private void HideTransition()
        {
            // The field is cleared after release, so a repeated call does nothing.
            if (transitionLock != null)
            {
                transitionLock.Release();
                transitionLock = null;
            }
        }
    }
}
