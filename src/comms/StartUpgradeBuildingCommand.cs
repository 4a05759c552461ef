/*
 * Starts a building upgrade or the removal of a removable obstacle. CreateAndEnqueue validates the
 * building and enqueues the command, and when CanFinishWork is true it also enqueues a
 * FinishBuildingWorkCommand after it. Execute, run from the queue, starts the upgrade or removal
 * on the building, spends the cost and any extra cost, reports analytics and fills the request
 * from the building's state. A null targetUpgrade selects removal throughout, which switches the
 * cost source, the analytics group and the request's target id.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using Logger = SAUnity.Logger;
using com.torvinex.wolf.model;

namespace comms
{
	public class StartUpgradeBuildingCommand : WolfServiceCommand
	{
        private EntityBuilding building;

        // below null, when we want to remove an obstacle
        private BuildingTemplate targetUpgrade;
		
		public StartUpgradeBuildingCommand() : base()
		{
		}

		/// <summary>
		/// Used to upgrade a building or to remove a removable obstacle
		/// </summary>
		public static void CreateAndEnqueue(EntityBuilding building, BuildingTemplate targetUpgrade = null)
		{
			if (building == null)
			{
				return;
			}

            // Removal is accepted only for removable obstacles; any other building logs an error
            // and nothing is queued.
            if (targetUpgrade == null && !building.IsRemovableObstacle())
            {
                Logger.Error(LogCategory.IO, string.Format("Trying to remove building where it is not removable: {0}", building.TemplateAsBuilding.id));
                return;
            }

		    // A building that is already busy gets a warning, and nothing is queued.
		    if (building.WorkInProgress)
		    {
                Logger.Warn(string.Format("Building already work in progress: {0} Cancelling upgrade action.", building));
                return;
		    }

            // Add to queue
		    StartUpgradeBuildingCommand command = new StartUpgradeBuildingCommand();
		    command.building = building;
			command.targetUpgrade = targetUpgrade;
			Session.Instance.Network.Enqueue(command);
		    
		    // The finish command is enqueued after the upgrade command, so it is queued behind it.
		    if (building.CanFinishWork())
		    {
		        FinishBuildingWorkCommand.Enqueue(building);
		    }
		}

        protected override void Execute(WolfServiceReq req)
		{
            Session.Instance.Quests.PreStateChange();

            // Removal charges the building's current template cost and extra cost; an upgrade
            // charges those of the target template.
            Resource cost = targetUpgrade != null ? targetUpgrade.cost : building.Template.cost; 
            Resource extraCost = targetUpgrade != null ? targetUpgrade.extraCost : building.Template.extraCost;

		    if (targetUpgrade != null)
            {
                building.StartUpgrade(targetUpgrade);
            }
            else
            {
                building.StartRemove();
            }

            UserProfile profile = Session.Instance.Profile; 
            profile.Resources.Spend(cost);
		    // For upgrading we need to reset build timer before dealing with extra cost
            if(ConfigUtils.HasCost(extraCost))
            {
                profile.Resources.Spend(extraCost);
            }

            string itemId = targetUpgrade != null ? targetUpgrade.id : building.TemplateAsBuilding.id;
            string itemGroup = targetUpgrade != null ? "building" : "removeObstacle";
            Analytics.TrackEvent("ig.buy", new Dictionary<string, string>
            {
                { "ig_item", itemId },
                { "ig_item_quantity", "1" },
                { "ig_currency_type_spend", cost.type.ToString() },
                { "ig_currency_quantity_spend", cost.amount.ToString() },
                { "ig_item_group", itemGroup }
            });

            if (ConfigUtils.HasCost(extraCost))
            {
                // The extra cost gets its own event with quantity "0", so only the first event
                // carries the item count of 1.
                Analytics.TrackEvent("ig.buy", new Dictionary<string, string>
                {
                    { "ig_item", itemId },
                    { "ig_item_quantity", "0" },
                    { "ig_currency_type_spend", extraCost.type.ToString() },
                    { "ig_currency_quantity_spend", extraCost.amount.ToString() },
                    { "ig_item_group", itemGroup }
                });
            }

			req.upgradeBuilding = new ReqUpgradeBuilding();
			req.upgradeBuilding.buildingId = building.Entity.Id;
			// Read after StartUpgrade or StartRemove has run on the building.
			req.upgradeBuilding.startTime = DateUtils.DateTimeToUnixMSTimestamp(building.WorkStartTime);
			// A null target template id in the request marks a removal.
			req.upgradeBuilding.upgradeTargetTemplateId = targetUpgrade != null ? targetUpgrade.id : null;

			Session.Instance.Reminders.Invalidate();
		}        
    }
}
