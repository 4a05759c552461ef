/*
 * Collects the resource stored in one harvestable building, updating the local profile at once and
 * telling the server what was taken. CreateAndEnqueue ignores a null entity. Execute runs when the
 * request is built. It reads the amount for the current server time, marks the entity harvested,
 * credits the profile, and sends the same time and amount so the client and server record the same
 * harvest.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBonusType = com.torvinex.wolf.config.GameBonusType;
using com.torvinex.wolf.config;
using com.torvinex.wolf.commands;
using System;

namespace comms
{
    public class HarvestResourceCommand : WolfServiceCommand
    {
        ResourceHarvestEntity harvestable;

        public HarvestResourceCommand()
        {
        }

        public static void CreateAndEnqueue(ResourceHarvestEntity harvestable)
        {
            if (harvestable == null)
            {
                return;
            }

            var item = new HarvestResourceCommand();
            item.harvestable = harvestable;

            Session.Instance.Network.Enqueue(item);
        }

        protected override void Execute(WolfServiceReq req)
        {
            //-- get amount
            DateTime harvestTime = ServerTime.Instance.GetCurrentTime();
            // A single server-time reading feeds the amount, the entity's harvest record and the
            // request, so all three describe the same instant.
            var amount = harvestable.GetResourceAmountForTime(harvestTime);
            ResourceType resource = harvestable.ResourceType;
            Logger.InfoCh("comms", "Harvest resource: " + amount + " " + resource + " lastHarvestTime = " + harvestable.lastHarvestTime);
            
            //-- update local store
            harvestable.Harvest(harvestTime, amount);
            
            UserProfile profile = Session.Instance.Profile;        
            if (profile != null)
            {
                // Add returns a count, and that count, not amount, is what the gold-harvested stat
                // records.
                int harvested = profile.Resources.Add(resource, amount);
                profile.Stats.AddStat("gold-harvested", harvested);
            }
            else
            {
                // Without a profile the entity is still marked harvested and the request is still
                // sent; only the local credit and the stat are skipped.
                Logger.ErrorCh("comms", ErrorCategory.Resources, "Harvest resource command... entity owner's profile is null: " + harvestable);
            }

            //-- get comms request
            var resourceGain = ConfigUtils.CreateResource(resource, amount);
            var harvestCommand = new ReqHarvestResource();
            harvestCommand.buildingId = harvestable.Entity.Id;
            harvestCommand.harvestTime = DateUtils.DateTimeToUnixMSTimestamp(harvestTime);
            harvestCommand.harvested = resourceGain;
            req.harvestResource = harvestCommand;

            // Reports the collection with the building's template id, the amount and the resource
            // type.
            Analytics.TrackEvent("ig.collect", new Dictionary<string,string>{ {"ig_item", ConfigUtils.GetId(harvestable.Entity.Template)}, {"ig_item_quantity", amount.ToString()}, {"ig_item_currency_type", resource.ToString()}, {"ig_item_group", "resource"}, });
        }
    }
}
