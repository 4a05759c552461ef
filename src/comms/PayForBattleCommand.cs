/*
 * Charges the cost of a PvP battle. EnqueueForPvP does nothing when the setup has no cost;
 * otherwise it prepares the request with the battle id and type. Execute spends the cost from the
 * local profile, adds it to the request's spendResource array, sends the current stone harvest
 * time and invalidates reminders.
 */
using UnityEngine;
using GameBonusType = com.torvinex.wolf.config.GameBonusType;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;

using Debug = UnityEngine.Debug;

namespace comms
{
    public class PayForBattleCommand : WolfServiceCommand
    {
        ReqPayForBattle payForBattle;
        Resource cost;

        public PayForBattleCommand() { }

        public static void EnqueueForPvP(PVPWorldSetup setup)
        {
            Resource cost = setup.GetCostToBattle();
            if( !ConfigUtils.HasCost(cost) )
                return;

            PayForBattleCommand item = new PayForBattleCommand();
            item.payForBattle = new ReqPayForBattle
            {  
                battleType = BattleType.BTPvP,
                battleId = setup.battleId,
            };
            item.cost = cost;
            Session.Instance.Network.Enqueue(item);
        }

        protected override void Execute(WolfServiceReq req)
        {
            UserProfile profile = Session.Instance.Profile;
            req.payForBattle = payForBattle;

            // The cost is checked again when the request is built; without a cost, the request
            // goes out with no spend and no harvest time.
            if (ConfigUtils.HasCost(cost))
            {
                profile.Resources.Spend(cost);
                ArrayUtils.AddToArray( ref req.payForBattle.spendResource, cost );

                //-- send the update to comms so that profile monster can reflect changes
                payForBattle.stoneHarvestTime = profile.profileExtraTo.stonesHarvestTime;
                Session.Instance.Reminders.Invalidate();
            }
        }
    }
}
