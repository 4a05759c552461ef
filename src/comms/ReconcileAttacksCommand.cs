/*
 * Applies unreconciled recent defences to the local profile and tells the server which battles
 * were applied. For each defence, it deducts the raided gold (capped at the gold held) and adds
 * the defender honour change. It also counts a won defence and marks the record reconciled. The
 * request carries the battle ids of all of them.
 */
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace comms
{
    public class ReconcileAttacksCommand : WolfServiceCommand
    {
        private UserProfile profile;

        public static void CreateAndEnqueue(UserProfile profile)
        {
            ReconcileAttacksCommand cmd = new ReconcileAttacksCommand();
            cmd.profile = profile;
            Session.Instance.Network.Enqueue(cmd);
        }

        protected override void Execute(WolfServiceReq req)
        {
            var reconcilableAttacks = profile.Records.RecentDefences.FindAll(to => !to.reconciled);
            foreach (BattleResultTO to in reconcilableAttacks)
            {
                int gold = profile.Resources.Get(ResourceType.Gold);
                if (gold > 0 && to.raidedGoldStorage > 0)
                {
                    // Gold never goes below zero: with 300 gold held and 500 raided, 300 is spent.
                    int amount = System.Math.Min(gold, to.raidedGoldStorage);
                    profile.Resources.Spend(ResourceType.Gold, amount);
                }
                profile.Resources.Add(ResourceType.Honour, to.defenderHonourChange);
                if (!to.attackerWon)
                {
                    profile.Stats.AddStat("defence-won", 1);
                }
                // Marked so that a later reconcile skips this record.
                to.reconciled = true;
            }
            req.reconcileAttacks = new ReqReconcileAttacks();
            // If nothing was unreconciled, the request still goes out with an empty id list.
            ArrayUtils.AddToArray(ref req.reconcileAttacks.battleIds,
                reconcilableAttacks.Select(to => to.battleId).ToArray());
        }
    }
}
