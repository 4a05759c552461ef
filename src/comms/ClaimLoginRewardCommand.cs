/*
 * Claims the login reward for a claim time given by the client, with an optional callback when the
 * server replies. Send enqueues the command, asks the network for an early flush and returns the
 * command. Execute puts the claim time on the request.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System;

namespace comms
{
    public class ClaimLoginRewardCommand : WolfServiceCommand
    {
        private long claimTime;
        private Action onComplete;

        public ClaimLoginRewardCommand() { }	// for reflection

        public static ClaimLoginRewardCommand Send(long clientClaimTime, Action completeCallback = null)
        {
            var command = new ClaimLoginRewardCommand { claimTime = clientClaimTime, onComplete = completeCallback };
            Session.Instance.Network.Enqueue(command);

            // always do claims immediately, since users could abuse reloading the app on the client
            Session.Instance.Network.FlushASAP();
            return command;
        }


        protected override void Execute(WolfServiceReq req)
        {
            ReqClaimLoginReward reqClaimLoginReward = new ReqClaimLoginReward();
            reqClaimLoginReward.claimTime = claimTime;
            req.claimLoginReward = reqClaimLoginReward;
        }

        #region Response Handling

        internal override void HandleResponse(WolfServiceResp resp)
        {
            // The callback runs only after the base response handling, and not at all when none
            // was supplied.
            base.HandleResponse(resp);
            if (onComplete != null)
            {
                onComplete();
            }
        }
        #endregion
    }
}
