/*
 * Charges the configured battle cost for a daily campaign battle, identified by its battle id. The
 * class derives from the PvP payment command but keeps its own request and cost fields and its own
 * Execute. That Execute spends the cost, fills spendResource and the stone harvest time on its
 * request, and invalidates reminders. Only then does it attach the request as
 * payForDailyCampaignBattle.
 */
using UnityEngine;
using GameBonusType = com.torvinex.wolf.config.GameBonusType;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

using Debug = UnityEngine.Debug;
using com.torvinex.wolf.model;

namespace comms
{
    public class PayForDailyCampaignBattleCommand : PayForBattleCommand
    {
        ReqPayForDailyCampaignBattle payForBattle;
        Resource cost;

        public PayForDailyCampaignBattleCommand() { }

        public static void EnqueueForDailyCampaign(string battleId)
        {
            // The cost comes from the shared battle config instead of a world setup; when HasCost
            // rejects it, nothing is enqueued.
            Resource cost = Config.Shared.battleConfig.battleCost;
            if( !ConfigUtils.HasCost(cost) )
                return;

            PayForDailyCampaignBattleCommand item = new PayForDailyCampaignBattleCommand();
            item.payForBattle = new ReqPayForDailyCampaignBattle
            {  
                battleId = battleId
            };
            item.cost = cost;
            Session.Instance.Network.Enqueue(item);
        }

        protected override void Execute(WolfServiceReq req)
        {
            UserProfile profile = Session.Instance.Profile;

            if (ConfigUtils.HasCost(cost))
            {
                profile.Resources.Spend(cost);
                ArrayUtils.AddToArray( ref payForBattle.spendResource, cost );

                //-- send the update to comms so that profile monster can reflect changes
                payForBattle.stoneHarvestTime = profile.profileExtraTo.stonesHarvestTime;
                Session.Instance.Reminders.Invalidate();
            }
            // Attached after the spend, so the request already carries spendResource and the
            // harvest time; it is attached even when no cost applied.
            req.payForDailyCampaignBattle = payForBattle;
        }
    }
}
