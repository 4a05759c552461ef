/*
 * Charges the cost of a campaign battle, following the same steps as the PvP payment, but the
 * request names the player's current campaign group and node. EnqueueForCampaign skips free
 * battles and reads both template ids at enqueue time. Execute spends the cost locally, lists it
 * on the request, sends the stone harvest time and invalidates reminders.
 */
using UnityEngine;
using GameBonusType = com.torvinex.wolf.config.GameBonusType;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

using Debug = UnityEngine.Debug;
using com.torvinex.wolf.model;

namespace comms
{
    public class PayForCampaignBattleCommand : WolfServiceCommand
    {
        ReqPayForCampaignBattle payForBattle;
        Resource cost;

        public PayForCampaignBattleCommand() { }

        public static void EnqueueForCampaign(CampaignWorldSetup campaign)
        {
            Resource cost = campaign.GetCostToBattle();
            if( !ConfigUtils.HasCost(cost) )
                return;

            // Group and node ids come from the campaign's player node when the command is
            // enqueued, not when the request is sent.
            var node = campaign.PlayerNode;
            PayForCampaignBattleCommand item = new PayForCampaignBattleCommand();
            item.payForBattle = new ReqPayForCampaignBattle
            {  
                campaignBattleInfo = new CampaignBattleInfoTO
                {
                    campaignGroupId = node.Group.GroupTemplate.id,
                    campaignNodeId = node.NodeTemplate.id
                },
            };
            item.cost = cost;
            Session.Instance.Network.Enqueue(item);
        }

        protected override void Execute(WolfServiceReq req)
        {
            UserProfile profile = Session.Instance.Profile;
            req.payForCampaignBattle = payForBattle;

            if (ConfigUtils.HasCost(cost))
            {
                profile.Resources.Spend(cost);
                // req.payForCampaignBattle was just set to payForBattle, so the spend added here
                // and the harvest time set below both land on the outgoing request.
                ArrayUtils.AddToArray( ref req.payForCampaignBattle.spendResource, cost );

                //-- send the update to comms so that profile monster can reflect changes
                payForBattle.stoneHarvestTime = profile.profileExtraTo.stonesHarvestTime;
                Session.Instance.Reminders.Invalidate();
            }
        }
    }
}
