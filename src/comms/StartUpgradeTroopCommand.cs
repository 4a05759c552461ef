/*
 * Starts a troop upgrade. CreateAndEnqueue refuses a null target or any case where a troop is
 * already upgrading. It resolves the owned troop on the target's upgrade path and enqueues the
 * command with both templates. Execute, run from the queue, reports analytics, spends the cost and
 * any extra cost, and fills the request with the owned troop's id, the current server time and the
 * target id. It then starts the upgrade in the profile from that same time.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using Logger = SAUnity.Logger;

namespace comms
{
	public class StartUpgradeTroopCommand : WolfServiceCommand
	{
        // This is the one to upgrade
        private TroopTemplate troop;

		// This is the one to become
		private TroopTemplate targetUpgrade;
		
		public StartUpgradeTroopCommand() : base()
		{
		}

		public static void CreateAndEnqueue(TroopTemplate targetUpgrade)
		{
			if (targetUpgrade == null)
			{
				return;
			}

            UserProfile profile = Session.Instance.Profile;

            // Only one troop upgrade can run at a time; a second request is logged and dropped.
            TroopTemplate inProgress = profile.Troops.FindUpgradingTroop();
            if (inProgress != null)
            {
                Logger.Warn("Already upgrading troop: " + inProgress.id + " cancelling " + targetUpgrade.id);
                return;
            }
            
            // Resolved at enqueue time, so the request names the troop that was owned when the
            // upgrade was chosen.
            TroopTemplate troop = profile.Troops.GetOwnedTroopTemplate(targetUpgrade.upgradePath);

            // Add to queue
		    StartUpgradeTroopCommand command = new StartUpgradeTroopCommand();
		    command.troop = troop;
			command.targetUpgrade = targetUpgrade;
			Session.Instance.Network.Enqueue(command);
		}

        protected override void Execute(WolfServiceReq req)
		{
            Session.Instance.Quests.PreStateChange();

            Analytics.TrackEvent("ig.buy", new Dictionary<string, string>
            {
                { "ig_item", targetUpgrade.id },
                { "ig_item_quantity", "1" },
                { "ig_currency_type_spend", targetUpgrade.cost.type.ToString() },
                { "ig_currency_quantity_spend", targetUpgrade.cost.amount.ToString() },
                { "ig_item_group", "troop" }
            });

			UserProfile profile = Session.Instance.Profile;
            profile.Resources.Spend(targetUpgrade.cost);
					
            if (ConfigUtils.HasCost(targetUpgrade.extraCost))
            {
                profile.Resources.Spend(targetUpgrade.extraCost);

                // The extra cost is reported as a separate event with quantity "0", so the item is
                // counted only in the first event.
                Analytics.TrackEvent("ig.buy", new Dictionary<string, string>
                {
                    { "ig_item", targetUpgrade.id },
                    { "ig_item_quantity", "0" },
                    { "ig_currency_type_spend", targetUpgrade.extraCost.type.ToString() },
                    { "ig_currency_quantity_spend", targetUpgrade.extraCost.amount.ToString() },
                    { "ig_item_group", "troop" }
                });
            }

            // The single timeNow is used both for the request's startTime and for the local
            // StartTroopUpgrade, so both start from the same moment.
            DateTime timeNow = ServerTime.Instance.GetCurrentTime();

			req.upgradeTroop = new ReqUpgradeTroop();
			req.upgradeTroop.troopId = troop.id;
			req.upgradeTroop.startTime = DateUtils.DateTimeToUnixMSTimestamp(timeNow);
		    req.upgradeTroop.upgradeTargetTroopId = targetUpgrade.id;

            profile.Troops.StartTroopUpgrade(targetUpgrade.upgradePath, timeNow);

			Session.Instance.Reminders.Invalidate();
		}
	}
}
