/*
 * Places and buys a new building. Execute creates the entity in the player's world at the given
 * tile with a temporary id and starts its construction. It then spends the cost and any extra
 * cost, with a purchase event for each, fills the buy request, optionally selects the new building
 * in edit mode, and invalidates reminders. CreateAndEnqueue queues the command and then inspects
 * the created entity; the optional completion action runs after the server response.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System.Collections.Generic;

namespace comms
{
	public class StartBuildingCommand : WolfServiceCommand
	{
		private BuildingTemplate template;
		private TilePosition position;
		private System.Action onComplete;
		/// <summary>
		/// Defaults to true, so unless the caller says otherwise the new building is selected in
		/// edit mode whenever the world has an editor.
		/// </summary>
		private bool shouldEnterEditModeIfPossible = true;

		/// <summary>
		/// Set only by Execute; it stays null until Execute runs, and also when Execute finds no
		/// profile.
		/// </summary>
		public TileEntity CreatedEntity { get; private set; }

		public static StartBuildingCommand CreateAndEnqueue(BuildingTemplate template, TilePosition position, bool enterEditModeIfPossible = true, System.Action completeAction = null)
		{
			StartBuildingCommand command = new StartBuildingCommand
			{
				template = template,
				position = position,
				shouldEnterEditModeIfPossible = enterEditModeIfPossible,
				onComplete = completeAction
			};
			Session.Instance.Network.Enqueue(command);

			// The entity is non-null here only if Enqueue has already executed the command; a
			// building that can already finish its work gets a finish command queued right away.
			TileEntity entity = command.CreatedEntity;
			if (entity != null && entity.Building.CanFinishWork())
			{
				FinishBuildingWorkCommand.Enqueue(entity.Building);
			}

			return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
			UserProfile profile = Session.Instance.Profile;
			if (profile != null)
			{
				TileWorld world = profile.World;

				// Create a new TileEntity for the buildingTemplate. The Id here is tmp.
				TileEntity placeEntity = world.Factory.Add(template, world.Owners.GetOwner(0), world.Factory.GenerateId(), position.x, position.y, 0);
				// Keeping the entity lets CreateAndEnqueue and the code below reach it; its
				// temporary id is what the request sends as buildingId.
				CreatedEntity = placeEntity;

				// Construction is started before the request is built, because the request reads
				// the building's WorkStartTime as a Unix millisecond timestamp.
				placeEntity.Building.StartBuilding();
		
				// Spend resources required to build it.
				if (template.cost != null)
				{
					profile.Resources.Spend (template.cost);

					// Track spend cost of building
					string eventId = Analytics.RetentionMetrics.IG_BUY;
					var eventParams = new Dictionary<string, string>();
					eventParams.Add (Analytics.RetentionMetrics.IG_ITEM, template.id);
					eventParams.Add (Analytics.RetentionMetrics.IG_ITEM_QUANTITY, "1");
					eventParams.Add (Analytics.RetentionMetrics.IG_CURRENCY_TYPE_SPEND, template.cost.type.ToString());
					eventParams.Add (Analytics.RetentionMetrics.IG_CURRENCY_QUANTITY_SPEND, template.cost.amount.ToString());
					eventParams.Add (Analytics.RetentionMetrics.IG_ITEM_GROUP, Analytics.RetentionMetrics.IG_ITEM_GROUP_BUILDING);
					Analytics.TrackEvent (eventId, eventParams);
				}

				// Extra cost is spent only when ConfigUtils.HasCost accepts it, and its purchase
				// event reports quantity 0 where the main cost event reports 1.
				if (ConfigUtils.HasCost (template.extraCost))
				{
					profile.Resources.Spend (template.extraCost);

					string eventId = Analytics.RetentionMetrics.IG_BUY;
					var eventParams = new Dictionary<string, string>();
					eventParams.Add (Analytics.RetentionMetrics.IG_ITEM, template.id);
					eventParams.Add (Analytics.RetentionMetrics.IG_ITEM_QUANTITY, "0");
					eventParams.Add (Analytics.RetentionMetrics.IG_CURRENCY_TYPE_SPEND, template.extraCost.type.ToString());
					eventParams.Add (Analytics.RetentionMetrics.IG_CURRENCY_QUANTITY_SPEND, template.extraCost.amount.ToString());
					eventParams.Add (Analytics.RetentionMetrics.IG_ITEM_GROUP, Analytics.RetentionMetrics.IG_ITEM_GROUP_BUILDING);
					Analytics.TrackEvent (eventId, eventParams);
				}

				// Prepare the request, need operand id.
				req.buyBuilding = new ReqBuyBuilding
				{
					buildingId = placeEntity.Id, 
					x = position.x, 
					y = position.y, 
					startTime = DateUtils.DateTimeToUnixMSTimestamp(placeEntity.Building.WorkStartTime),
					targetTemplateId = template.id
				};

				WorldEditor editor = world.Editor;
				if (editor != null && shouldEnterEditModeIfPossible)
				{
					editor.StartEditMode();
					editor.Select(placeEntity);
				}

				Session.Instance.Reminders.Invalidate();
			}
			else
			{
				Logger.WarnCh(Logger.Ch.Comms, "Executed StartUpgradeBuildingCommand but owner's profile is null.");
			}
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
