/*
 * Sells a building. CreateAndEnqueue rejects null or unsellable buildings before queueing
 * anything. Execute applies the sale locally first, refunding the template's sell value if it has
 * one and marking the building as removed, then records analytics and fills the sell request with
 * the building's id. The optional completion action runs only after the server response has been
 * handled.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System.Collections.Generic;

namespace comms
{
	public class SellBuildingCommand : WolfServiceCommand
	{
		private EntityBuilding building;
		private BuildingTemplate buildingTemplate;
		private System.Action onComplete;

		public static void CreateAndEnqueue(EntityBuilding building, BuildingTemplate buildingTemplate, System.Action completeAction = null)
		{
			// A null building is dropped silently and an unsellable one is logged as an error;
			// neither case queues a command.
			if (building == null)
			{
				return;
			}

			if (!building.IsSellable())
			{
				Logger.Error (Logger.Ch.Comms, "Trying to sell a building thats not sellable: " + building.TemplateAsBuilding.id);
				return;
			}

			var command = new SellBuildingCommand();
			command.building = building;
			command.buildingTemplate = buildingTemplate;
			command.onComplete = completeAction;
			Session.Instance.Network.Enqueue(command);
		}

		protected override void Execute(WolfServiceReq req)
		{
			// Check prestate of quest-progress
			Session.Instance.Quests.PreStateChange();

			// Refund gold in case buildingTemplate.sellValue is not null, for now only house has sellValue.
			Resource sellValueResource = buildingTemplate.sellValue;
			// Templates without a sell value refund nothing, and the analytics event below then
			// leaves out the currency fields.
			if (sellValueResource != null)
			{
				UserProfile profile = Session.Instance.Profile;
				profile.Resources.Add(sellValueResource);
			}

			// Update local state to removing.
			building.StartRemove();
			building.FinishWork();

			// Analytics
			Dictionary<string, string> analyticsDict = new Dictionary<string, string>();
			analyticsDict.Add(Analytics.RetentionMetrics.IG_ITEM, building.Entity.Id.ToString());
			analyticsDict.Add(Analytics.RetentionMetrics.IG_ITEM_QUANTITY, "1");
			analyticsDict.Add(Analytics.RetentionMetrics.IG_ITEM_GROUP, "sell decoration");
			
			if(sellValueResource != null)
			{
				analyticsDict.Add(Analytics.RetentionMetrics.IG_CURRENCY_TYPE_SPEND, sellValueResource.type.ToString());
				analyticsDict.Add(Analytics.RetentionMetrics.IG_CURRENCY_QUANTITY_SPEND, sellValueResource.amount.ToString());
			}
			
			Analytics.TrackEvent (Analytics.RetentionMetrics.IG_SELL, analyticsDict);
			
			req.sellBuilding = new ReqSellBuilding
			{
				buildingId = building.Entity.Id
			};

			Session.Instance.Reminders.Invalidate();
		}
		
		internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);

			if (onComplete != null)
			{
				onComplete();
			}
		}
	}
}
