/*
 * Clears the mithril upgrade from a building, paying for the reset locally and refunding the
 * mithril used. ClearMithrilUpgrade queues the command. Execute charges one reset token if the
 * player has any, otherwise the configured premium cost. It then credits the computed mithril,
 * clears the building's data, attaches the request and logs an ig.collect analytics event.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using UnityEngine;

namespace comms {
	class ClearBuildingMithrilCommand : WolfServiceCommand {

		private EntityBuilding building;

		public ClearBuildingMithrilCommand() {}

		public static ClearBuildingMithrilCommand ClearMithrilUpgrade(EntityBuilding entityBuilding) {
			ClearBuildingMithrilCommand command = new ClearBuildingMithrilCommand();
			command.building = entityBuilding;
			Session.Instance.Network.Enqueue(command);
			return command;
		}

		protected override void Execute(WolfServiceReq req){
			ReqClearBuildingMithril clearMithril = new ReqClearBuildingMithril();
			clearMithril.buildingId = building.Entity.Id;
			UserProfile profile = Session.Instance.Profile;
			//Need a Premium for this so deduct it immediately
			if (profile.Resources.Get(ResourceType.MithrilResetToken) > 0) {
				profile.Resources.Spend(ResourceType.MithrilResetToken, 1);
			} else {
				profile.Resources.Spend(ResourceType.Premium, Config.Globals.mithrilClearBuyCost);
			}

			//Add some of the used mithril back into the players pull
			int mithrilUsed = ConfigUtils.CalcMithrilUsed(building.Entity.Mithril.Data, building.Entity.Mithril.Level);
			Resource resource = ConfigUtils.CreateResource(ResourceType.Mithril, mithrilUsed);
			profile.Resources.Add(resource);

			//store for debugging what was cleared
			string mithrilName = building.Entity.Mithril.Data.name;

			building.Entity.Mithril.ClearMithrilUpgradeData();

			req.clearBuildingMithril = clearMithril;

			// The analytics item is the template id and the mithril name joined by a pipe
			// character.
			string itemName = ConfigUtils.GetId(building.Template) + "|" + mithrilName;
			string key = "ig.collect";
			var parameters = new System.Collections.Generic.Dictionary<string, string> {
				{"ig_item", itemName},
				{"ig_item_quantity", mithrilUsed.ToString()},
				{"ig_item_currency_type", ResourceType.Mithril.ToString()},
				{"ig_item_group", "resource"}
			};
			Analytics.TrackEvent(key, parameters);
		}
	}
}
