/*
 * Buys a mithril upgrade level for a building. SetMithrilUpgrade queues the command. Execute
 * spends that level's costs, applies the upgrade to the building locally, fills the request with
 * the building id, upgrade id and level, runs the callback, and tracks one purchase event per
 * currency. With no profile, Execute only logs a warning and sends no request.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System.Collections.Generic;

namespace comms
{
	class SetBuildingMithrilCommand : WolfServiceCommand
	{
		private EntityBuilding building;
		private MithrilUpgradeData mithril;
		private int level;
		private System.Action callback;

		public static SetBuildingMithrilCommand SetMithrilUpgrade(EntityBuilding entityBuilding, MithrilUpgradeData mithrilData, int mithrilLevel, System.Action completeCallback = null)
		{
			SetBuildingMithrilCommand command = new SetBuildingMithrilCommand()
			{
				building = entityBuilding,
				mithril = mithrilData,
				level = mithrilLevel,
				callback = completeCallback
			};
			Session.Instance.Network.Enqueue(command);
			return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
			UserProfile profile = Session.Instance.Profile;
			if (profile == null)
			{
				Logger.WarnCh(Logger.Ch.Comms, "Executed SetBuildingMithrilCommand but owner's profile is null.");
				return;
			}

			// Levels are numbered from 1 while the levels array starts at 0, so level 3 reads
			// levels[2]; a level of 0 falls outside the array.
			Resource[] costs = mithril.levels[level-1].costs;// Costs index starts from 0
			profile.Resources.Spend(costs);
			building.Entity.Mithril.SetMithrilUpgradeData(mithril, level);
			
			ReqSetBuildingMithril reqSetBuildingMithril = new ReqSetBuildingMithril();
			reqSetBuildingMithril.buildingId = building.Entity.Id;
			reqSetBuildingMithril.mithrilDataId = mithril.id;
			reqSetBuildingMithril.mithrilLevel = level;
			req.setBuildingMithril = reqSetBuildingMithril;
			
			int mithrilPurchased = 0;
			int platinumPurchased = 0;
			// Each cost entry overwrites the amount for its type, so costs of 40 Mithril and 10
			// Platinum give 40 and 10, and a currency missing from the costs stays 0.
			for(int i = 0; i < costs.Length; i++)
			{
				switch (costs[i].type)
				{
				case ResourceType.Mithril:
					mithrilPurchased = costs[i].amount;
					break;
				case ResourceType.Platinum:
					platinumPurchased = costs[i].amount;
					break;
				default:
					break;
				}
			}
			//Action
			if (callback != null)
			{
				// The callback runs inside Execute, before any server response, not in
				// HandleResponse.
				callback();
			}

			// Analytics
			string itemId = ConfigUtils.GetId (building.Template) + "|" + mithril.id;

			string eventId = Analytics.RetentionMetrics.IG_BUY;
			var eventParams = new Dictionary<string, string>();
			eventParams.Add(Analytics.RetentionMetrics.IG_ITEM, itemId);
			eventParams.Add(Analytics.RetentionMetrics.IG_CURRENCY_TYPE_SPEND, "Platinum");
			eventParams.Add(Analytics.RetentionMetrics.IG_CURRENCY_QUANTITY_SPEND, platinumPurchased.ToString());
			eventParams.Add(Analytics.RetentionMetrics.IG_ITEM_QUANTITY, "1");
			eventParams.Add(Analytics.RetentionMetrics.IG_ITEM_GROUP, Analytics.RetentionMetrics.IG_ITEM_GROUP_MITHRIL_UPGRADE);
			Analytics.TrackEvent (eventId, eventParams);

			eventId = Analytics.RetentionMetrics.IG_BUY;
			eventParams = new Dictionary<string, string>();
			eventParams.Add(Analytics.RetentionMetrics.IG_ITEM, itemId);
			eventParams.Add(Analytics.RetentionMetrics.IG_CURRENCY_TYPE_SPEND, "mithril");
			eventParams.Add(Analytics.RetentionMetrics.IG_CURRENCY_QUANTITY_SPEND, mithrilPurchased.ToString());
			eventParams.Add(Analytics.RetentionMetrics.IG_ITEM_QUANTITY, "1");
			eventParams.Add(Analytics.RetentionMetrics.IG_ITEM_GROUP, Analytics.RetentionMetrics.IG_ITEM_GROUP_MITHRIL_UPGRADE);
			Analytics.TrackEvent(eventId, eventParams);
		}
	}
}
