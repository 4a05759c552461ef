/*
 * Skips the remaining wait of a troop upgrade by paying premium currency. StartSequence enqueues
 * the command and shows the upgraded-troop dialog. Execute, run from the network queue, prices the
 * remaining time, spends that premium locally, builds the skip request with the owned troop's id
 * and the amount spent, completes the upgrade in the profile and reports an analytics event. The
 * price comes from FindUpgradeFinishTimeLeft at execution time, so it reflects the time left when
 * the queue reaches this command.
 */
using System;
using System.Collections.Generic;
using com.torvinex.unity;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	public class PayToSkipUpgradeTroopCommand : WolfServiceCommand
	{
        private TroopTemplate targetUpgrade;

		public PayToSkipUpgradeTroopCommand() : base()
		{
		}

        public static void StartSequence(TroopTemplate targetUpgrade)
        {
            // A null target enqueues nothing and opens no dialog.
            if (targetUpgrade == null)
			{
				return;
			}

            PayToSkipUpgradeTroopCommand command = new PayToSkipUpgradeTroopCommand() {
                targetUpgrade = targetUpgrade
            };
		    Session.Instance.Network.Enqueue(command);
		    
            // The dialog will only exit when the command has been executed
            UpgradedTroopDialog.ShowForTroop(targetUpgrade);
        }

        protected override void Execute(WolfServiceReq req)
		{
            UserProfile profile = Session.Instance.Profile;

            TroopTemplate troop = profile.Troops.GetOwnedTroopTemplate(targetUpgrade.upgradePath);
            TimeSpan timeLeft = profile.Troops.FindUpgradeFinishTimeLeft();
            // premiumCost is computed once and reused for the local spend, the request's spent
            // resource and the analytics event, so all three carry the same amount.
            int premiumCost = TimeCost.GetCostForTime(timeLeft);
            profile.Resources.Spend(ResourceType.Premium, premiumCost);

			req.payToSkipTroop = new ReqPayToSkipTroop();
			req.payToSkipTroop.troopId = troop.id;
			req.payToSkipTroop.spent = ConfigUtils.CreateResource(ResourceType.Premium, premiumCost);;

			profile.Troops.FinishTroopUpgrade(targetUpgrade);
            profile.SendPreviousBattleSetup();

			Session.Instance.Reminders.Invalidate();
			
            // ig_progress sends the remaining seconds rounded by Convert.ToInt64; for example,
            // 90.6 seconds left becomes "91".
            Analytics.TrackEvent("ig.skip", new Dictionary<string, string>
            {
                { "ig_item", troop.id },
                { "ig_item_quantity", "1" },
                { "ig_currency_type_spend", ResourceType.Premium.ToString() },
                { "ig_currency_quantity_spend", premiumCost.ToString() },
                { "ig_progress", Convert.ToInt64(timeLeft.TotalSeconds).ToString() },
                { "ig_item_group", "troop" }
            });
		}
	}
}
