/*
 * Pays premium currency to finish a building's current work at once, whether that work is an
 * upgrade or a removal. Enqueue queues a command only for a non-null building with work in
 * progress. StartSequence also starts the post-finish upgrade sequence for upgrades. Execute reads
 * the cost, the time left and the upgrade target before calling FinishWork, because those values
 * describe the work being skipped. It then invalidates context, reminders and the accessory, and
 * sends an "ig.skip" event.
 */
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.logger;
using UnityEngine;
using System.Collections.Generic;

namespace comms
{
    public class PayToSkipBuildingWorkCommand : WolfServiceCommand
    {
        private EntityBuilding building;
        private string trackingTransactionId;

        public static Coroutine StartSequence(EntityBuilding building, string trackingTransactionId = null)
        {
            // Read before enqueuing. A building being removed gets no post-finish sequence, so
            // StartSequence returns null for it, and also when nothing was queued.
            bool isUpgrading = !building.BeingRemoved;
            if (Enqueue(building, trackingTransactionId))
            {
                return isUpgrading ? FinishBuildingWorkCommand.StartPostFinishUpgradeSequence(building) : null;
            }
            return null;
        }

        /** Enqueues the command to work for you. */
        public static bool Enqueue(EntityBuilding building, string trackingTransactionId = null)
        {
            if (building == null)
                return false;
            
            if (!building.WorkInProgress)
                return false;

            PayToSkipBuildingWorkCommand command = new PayToSkipBuildingWorkCommand { building = building, trackingTransactionId = trackingTransactionId};
            Session.Instance.Network.Enqueue(command);

            return true;
        }

        protected override void Execute(WolfServiceReq req)
        {
            // Called before any profile or building state changes below.
            Session.Instance.Quests.PreStateChange();
            UserProfile profile = Session.Instance.Profile;
            int cost = building.GetSkipWorkCost();
            TimeSpan timeRemaining = building.GetTimeRemainingToFinish();

            profile.Resources.Spend(ResourceType.Premium, (int)cost);

            // Removals send a null target id and are tagged "removeObstacle" in analytics instead
            // of "building".
            BuildingTemplate upgradeTarget = building.BeingRemoved ? null : building.UpgradeTarget;
            req.payToSkipBuilding = new ReqPayToSkipBuilding
                {
                    buildingId = building.Entity.Id, 
                    upgradeTargetTemplateId = upgradeTarget == null ? null : upgradeTarget.id, 
                    spent = ConfigUtils.CreateResource(ResourceType.Premium, (int)cost)
                };

            // FinishWork runs only after the request and the analytics inputs have been captured,
            // because it changes the building's state.
            building.FinishWork();
            Session.Instance.Context.InvalidateContext();
            Session.Instance.Reminders.Invalidate();
            Session.Instance.WatchAccessory.Invalidate(1f);

            BuildingTemplate template = building.TemplateAsBuilding;
            // ig_progress is the seconds left, rounded to the nearest whole number: 90.4 seconds
            // gives "90".
            var keyValues = new Dictionary<string, string>{
                        {"ig_item", template.id},
                        {"ig_item_quantity", "1"},
                        {"ig_currency_type_spend", ResourceType.Premium.ToString()},
                        {"ig_currency_quantity_spend", cost.ToString()},
                        { "ig_progress", Convert.ToInt64(timeRemaining.TotalSeconds).ToString()},
                        {"ig_item_group", upgradeTarget != null ? "building" : "removeObstacle"}
                    };

            if (!string.IsNullOrEmpty(trackingTransactionId))
            {
                keyValues.Add("transaction_id", trackingTransactionId);
            }

            Analytics.TrackEvent("ig.skip", keyValues);

            // Uses the template read after FinishWork.
            FinishBuildingWorkCommand.RecordCastleUpgrade(template);
        }
    }
}
