/*
 * Grants stones that have recharged over time, capped by the free stone storage.
 * TryCreateAndEnqueue returns without enqueueing when offline, when the profile or config is
 * missing, or when the profile has no name. Otherwise it counts how many whole recharge periods
 * have passed since the last stone harvest and enqueues a command when at least one stone is due.
 * Execute sends that count, adds it to the profile, and moves the stored harvest time forward by
 * whole periods.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using comms;
using com.torvinex.wolf.config;


using Debug = UnityEngine.Debug;

namespace comms
{
    internal class HarvestStonesCommand : WolfServiceCommand
    {
        private int numStones;
        private long harvestTime;
        
        public HarvestStonesCommand()
        {
        }

        public static void TryCreateAndEnqueue()
        {
            var session = Session.Instance;
            
            if (!session.Network.IsOnline())
            {
                return;
            }

            var profile = session.Profile;

            if (profile == null || Config.Shared.globals == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(profile.Name))
            {
                return;
            }
            
            //-- how many free stones are there to harvest, if any?
            int freeStonesSpace = (int)Config.Shared.globals.stonesCap - profile.Resources.Get(ResourceType.Stones);
            if (freeStonesSpace <= 0)
            {
                return;
            }

            long now = ServerTime.Instance.GetCurrentTimeLong();
            long deltaMillis = now - profile.profileExtraTo.stonesHarvestTime;
            uint recharge = Config.Shared.globals.stoneRechargeTimeSeconds * 1000;
            if(deltaMillis >= recharge)
            {
                // Only whole periods are paid out, and the harvest time moves forward by exactly
                // those periods, so partial progress carries over; with a 300000 ms recharge,
                // 700000 ms elapsed and 5 free slots, 2 stones are granted and the time advances
                // 600000 ms, leaving 100000 ms toward the next stone.
                int harvestedStones = Mathf.Min(freeStonesSpace, (int) (deltaMillis / recharge));
                session.Network.Enqueue(new HarvestStonesCommand { numStones = harvestedStones, harvestTime = profile.profileExtraTo.stonesHarvestTime + harvestedStones * recharge });
            }
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.harvestStones = new ReqHarvestStones()
            {
                harvested = numStones,
                harvestTime = harvestTime,
            };

            // Relies on the profile that TryCreateAndEnqueue required to exist when it enqueued
            // the command.
            UserProfile profile = Session.Instance.Profile;
            profile.Resources.Add(ResourceType.Stones, numStones);
            profile.profileExtraTo.stonesHarvestTime = harvestTime;
            Analytics.TrackEvent("ig.collect", new Dictionary<string,string>{ {"ig_item", com.torvinex.wolf.config.ResourceType.Stones.ToString() }, {"ig_item_quantity", numStones.ToString()}, {"ig_item_currency_type", com.torvinex.wolf.config.ResourceType.Stones.ToString() }, {"ig_item_group", "resource"}, });
        }
    }
}
