/*
 * Completes a building's work, either an upgrade or a removal, on the client and tells the server.
 * Enqueue checks that the building exists, belongs to the current profile and has work in progress
 * before queuing it. StartSequence also plays a short transition and the upgraded-building dialog,
 * unless the building was being removed. Execute builds the request, finishes the work locally,
 * invalidates context, reminders and watch data, and logs analytics. Quests are notified first,
 * before any of this changes state. RecordCastleUpgrade sends level events for castle upgrades.
 */
using System.Collections;
using System.Collections.Generic;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

using Fabric.Answers;

using UnityEngine;



namespace comms
{
    public class FinishBuildingWorkCommand : WolfServiceCommand
    {
        private EntityBuilding building;

        public static Coroutine StartSequence(EntityBuilding building)
        {
            // Whether to animate is read before queuing; a removal returns null and shows no
            // dialog.
            bool animate = !building.BeingRemoved;

            if (Enqueue(building))
            {
                return animate ? StartPostFinishUpgradeSequence(building) : null;
            }
            return null;
        }

        public static bool Enqueue(EntityBuilding building)
        {
            if (building == null)
            {
                return false;
            }

            // Only buildings owned by the current user's profile can be finished; other owners are
            // refused without a log.
            if (UserProfile.Current != building.Owner.PlayerInfo.Profile)
            {
                return false;
            }
            
            if (!building.WorkInProgress)
            {
                Logger.Warn("Building has no work in progress: " + building + " Cancelling PayToSkipBuildingWorkCommand.");
                return false;
            }

            FinishBuildingWorkCommand command = new FinishBuildingWorkCommand();
            command.building = building;
            Session.Instance.Network.Enqueue(command);
            return true;
        }

        protected override void Execute(WolfServiceReq req)
        {
            Session s = Session.Instance;

            // Quests are notified before the building's state is changed by FinishWork below.
            s.Quests.PreStateChange();

            // For a removal the upgrade target is null, so no target id is sent and the analytics
            // group becomes removeObstacle.
            BuildingTemplate upgradeTemplateId = building.BeingRemoved ? null : building.UpgradeTarget;
            req.finishBuilding = new ReqFinishBuilding
            {
                buildingId = building.Entity.Id,
                upgradeTargetTemplateId = upgradeTemplateId != null ? upgradeTemplateId.id : null
            };

            // The work is finished locally right away, without waiting for the server's answer.
            building.FinishWork();

            s.Context.InvalidateContext();
            s.Reminders.Invalidate();
            
            s.WatchAccessory.Invalidate();

            const string EVENT_NAME = "ig.complete";
            Dictionary<string, string> evnt0 = new Dictionary<string, string>();
            evnt0.Add("ig_item", ConfigUtils.GetId(building.Entity.Template));
            evnt0.Add("ig_item_quantity", "1");
            evnt0.Add("ig_item_group", upgradeTemplateId != null ? "building" : "removeObstacle");
            Analytics.TrackEvent(EVENT_NAME, evnt0);

            RecordCastleUpgrade(upgradeTemplateId);
        }

        public static Coroutine StartPostFinishUpgradeSequence(EntityBuilding building)
        {
            if (Session.Exists)
            {
                return Session.Instance.StartCoroutine(PostFinishUpgradeTask(building));
            }
            return null;
        }

        /// <summary>
        /// Waits 0.7 seconds behind a quick-load transition. If the building was replaced during
        /// completion, the dialog is shown for its replacement.
        /// </summary>
        private static IEnumerator PostFinishUpgradeTask(EntityBuilding building)
        {
            Transition.Lock transition = Transition.Show(TransitionType.QuickLoad);
            yield return new WaitForSeconds(0.7f);
            transition.Release();

            if (building.ReplacedBy != null)
            {
                building = building.ReplacedBy.Building;
            }
            UpgradedBuildingDialog.ShowForBuilding(building);
        }

        public static void RecordCastleUpgrade(BuildingTemplate upgradeTarget)
        {
            if (upgradeTarget != null && upgradeTarget.GetBuildingType() == BuildingType.Castle)
            {
                Dictionary<string, string> prms = new Dictionary<string, string>();
                prms.Add("fb_level", upgradeTarget.level.ToString());
                Analytics.TrackFBEvent("fb_mobile_level_achieved", prms);

                // Level 6 also sends a Facebook event by name; castle levels outside 2 to 6 send
                // only the fb_mobile_level_achieved event.
                switch (upgradeTarget.level)
                {
                case 2:
                    Analytics.AdjustTrackEvent("stronghold2");
                    break;
                case 3:
                    Analytics.AdjustTrackEvent("stronghold3");
                    break;
                case 4:
                    Analytics.AdjustTrackEvent("stronghold4");
                    break;
                case 5:
                    Analytics.AdjustTrackEvent("stronghold5");
                    break;
                case 6:
                    Analytics.AdjustTrackEvent("stronghold6");
                    Analytics.TrackFBEvent("stronghold6");
                    break;
                }
            }
        }
    }
}
