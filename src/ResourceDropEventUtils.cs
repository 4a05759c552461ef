/*
 * Answers questions about points events that carry resource drops, and about shop chest
 * availability. Every event query starts from GetAllEvents, the configured events with
 * hasResourceDrop set. Events must be Live, or Staging for a debug profile. Each event has three
 * windows, visible, event and drop, each tested inclusively against a timestamp. Battle helpers
 * map the battle type to a drop condition and use the battle start time to find dropping events.
 * They then look up extra titan or boost drops and turn them into reward resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.config;

public static class ResourceDropEventUtils {

    public static PointsEvent[] GetAllEvents() {
        var events = Array.FindAll(Config.LiveConfig.pointsEvents, s => s.hasResourceDrop);
        return events;
    }

    public static bool IsEventVisible(PointsEvent dropEvent, ulong timeStamp) {
        // Staging events count only for a debug profile; any other non-Live status hides the
        // event.
        if (dropEvent.liveStatus != LiveStatus.Live && (dropEvent.liveStatus != LiveStatus.Staging || !Session.Instance.Profile.IsDebug))
            return false;

        // An empty requirement id means no requirement; if the lookup yields a requirement, it
        // must evaluate true for the player.
        RequirementTemplate drop = (String.IsNullOrEmpty(dropEvent.dropRequirement) ? null : Config.Shared.GetRequirementById(dropEvent.dropRequirement));
        if (drop != null && !Requirements.Eval(drop))
            return false;

        // Both ends are inclusive: with a window of 100 to 200, timestamps 100 and 200 pass and
        // 201 fails.
        return (timeStamp >= dropEvent.visibleStartTime &&
                timeStamp <= dropEvent.visibleEndTime);
    }

    public static bool IsEventActive(PointsEvent dropEvent, ulong timeStamp) {
        if (dropEvent.liveStatus != LiveStatus.Live && (dropEvent.liveStatus != LiveStatus.Staging || !Session.Instance.Profile.IsDebug))
            return false;

        RequirementTemplate drop = (String.IsNullOrEmpty(dropEvent.dropRequirement) ? null : Config.Shared.GetRequirementById(dropEvent.dropRequirement));
        if (drop != null && !Requirements.Eval(drop))
            return false;

        // Same gate as IsEventVisible, tested against the event window instead.
        return (timeStamp >= dropEvent.eventStartTime &&
                timeStamp <= dropEvent.eventEndTime);
    }

    public static bool IsEventVisibleAndDropping(PointsEvent dropEvent, ulong timeStamp) {
        if (dropEvent.liveStatus != LiveStatus.Live && (dropEvent.liveStatus != LiveStatus.Staging || !Session.Instance.Profile.IsDebug))
            return false;

        RequirementTemplate drop = (String.IsNullOrEmpty(dropEvent.dropRequirement) ? null : Config.Shared.GetRequirementById(dropEvent.dropRequirement));
        if (drop != null && !Requirements.Eval(drop))
            return false;

        // Same gate again, tested against the drop window.
        return (timeStamp >= dropEvent.dropStartTime &&
                timeStamp <= dropEvent.dropEndTime);
    }

    public static PointsEvent[] GetActiveDroppingEventsForTime(ulong timeStamp) {
        PointsEvent[] events = GetAllEvents();
        PointsEvent[] activeEvents = Array.FindAll(events, x => IsEventVisibleAndDropping(x, timeStamp));
        return activeEvents;
    }

    public static PointsEvent[] GetActiveEventsForTime(ulong timeStamp) {
        var events = GetAllEvents();
        var activeEvents = Array.FindAll(events, x => IsEventActive(x, timeStamp));
        return activeEvents;
    }

    public static PointsEvent[] GetActiveEvents() {
        var nowTimeStamp = (ulong) ServerTime.Instance.GetCurrentTimeLong();
        return GetActiveEventsForTime(nowTimeStamp);
    }

    public static PointsEvent GetCurrentEventForResource(ResourceType resourceType, ulong timeStamp, ulong thresh = ulong.MaxValue) {
        PointsEvent bestEvent = null;
        // bestDelta starts at int.MaxValue, so a past event qualifies only if it ended fewer than
        // that many time units before timeStamp.
        ulong bestDelta = int.MaxValue;

        PointsEvent[] events = GetAllEvents();
        foreach (var evt in events)
        {
            // Unlike the gates above, this loop ignores the drop requirement.
            if (evt.liveStatus != LiveStatus.Live && (evt.liveStatus != LiveStatus.Staging || !Session.Instance.Profile.IsDebug))
                continue;

            if (evt.resourceType != resourceType)
                continue;

            // The first event in config order whose visible window contains timeStamp is returned
            // at once.
            if (timeStamp >= evt.visibleStartTime && timeStamp <= evt.visibleEndTime)
            {
                return evt;
            }

            // Otherwise the most recently ended event is kept: at timeStamp 500, events ending at
            // 450 and 480 give deltas of 50 and 20, so the second wins. An event ending after
            // timeStamp makes the unsigned subtraction wrap, under default unchecked arithmetic,
            // to a value above int.MaxValue, so it is never picked.
            var delta = timeStamp - evt.visibleEndTime;
            if (timeStamp > 0 && delta < bestDelta)
            {
                bestEvent = evt;
                bestDelta = delta;
            }
        }
        // With the default threshold, any kept event is returned; a smaller threshold turns events
        // that ended too long ago into null.
        return (bestDelta < thresh ? bestEvent : null);
    }

    public static ResourceVisual GetResourceVisual(ResourceType resourceType) {
        ulong timeStamp = (ulong) ServerTime.Instance.GetCurrentTimeLong();
        var evt = GetCurrentEventForResource(resourceType, timeStamp);
        // Only an event found for this resource that names a custom visual changes the visual;
        // otherwise callers get null.
        if (evt != null && !string.IsNullOrEmpty(evt.customResourceVisual))
        {
            return Config.Shared.GetResourceVisualById(evt.customResourceVisual);
        }
        return null;
    }

    public static Resource GetLiveChestCostTO(ShopChestConfig chest) {
        // The sale cost wins only when the chest is on sale and has one; otherwise the regular
        // cost is used, which may be null.
        if (chest.sale && chest.saleCost != null)
            return chest.saleCost;
        if (chest.cost != null)
            return chest.cost;
        return null;
    }

    public static Resource GetLiveChestCost(ShopChestConfig chest) {
        return GetLiveChestCostTO(chest);
    }

    public static bool IsLiveChestEnabled(ShopChestConfig item, ulong timeStamp, bool allowStaging = false)
    {
        // Permanent chests skip the time window; others need startTime <= timeStamp <= endTime.
        if (!item.permanent)
        {
            if (timeStamp < item.startTime || timeStamp > item.endTime)
            {
                return false;
            }
        }

        // Staging chests pass only when the caller allows staging, independent of the debug
        // profile used for events.
        if (item.liveStatus != LiveStatus.Live)
        {
            if (!allowStaging || item.liveStatus != LiveStatus.Staging)
            {
                return false;
            }
        }
        return true;
    }

    static PointsEvent[] GetBattleActiveEvents(TileWorld world) {
        BattleWorldSetup battle = world.BattleSetup;
        // No battle setup, or a battle type without a mapped drop condition, yields null, which
        // callers treat like an empty result.
        if (battle == null)
            return null;

        BattleType battleType = battle.GetBattleType();
        ResourceDropCondition dropCondition = ResourceDropCondition.DropCondNone;
        // Only PvP, guardian, war and daily campaign battles map to a win condition; every other
        // type stays DropCondNone.
        switch (battleType) {
            case BattleType.BTPvP:
                dropCondition = ResourceDropCondition.DropCondPVPWin;
                break;

            case BattleType.BTGuardian:
                dropCondition = ResourceDropCondition.DropCondArenaWin;
                break;

            case BattleType.BTWar:
                dropCondition = ResourceDropCondition.DropCondWarWin;
                break;

            case BattleType.BTDailyCampaign:
                dropCondition = ResourceDropCondition.DropCondDailyCampaignWin;
                break;
        }
        if (dropCondition == ResourceDropCondition.DropCondNone)
            return null;

        // Events are judged at the battle's start rather than now, so a battle begun inside the
        // drop window still counts after the window closes.
        ulong battleTime = GetBattleStartTimeFromSetup(battle);
        PointsEvent[] events = GetAllEvents();
        PointsEvent[] activeEvents = Array.FindAll(events, x => 
        {
            // An event qualifies only if at least one of its drops uses this battle's condition.
            return IsEventVisibleAndDropping(x, battleTime) && Array.Find (x.drops, y => y.dropCondition == dropCondition) != null;
        });
        return activeEvents;
    }

    public static ulong GetBattleStartTimeFromSetup(BattleWorldSetup battleSetup) {
        // A PvP setup with a single target uses that target's start time. Otherwise the first
        // entry of PlayersToAttack is used, and with neither, the current server time.
        if (battleSetup is PVPWorldSetup && ((PVPWorldSetup) battleSetup).PlayerToAttack != null)
            return (ulong) ((PVPWorldSetup)battleSetup).PlayerToAttack.battleStartTime;
        else if (battleSetup.PlayersToAttack != null && battleSetup.PlayersToAttack.Length > 0)
            return (ulong) battleSetup.PlayersToAttack[0].battleStartTime;
        else
            return (ulong) ServerTime.Instance.GetCurrentTimeLong ();
    }

    public static bool GetTitanEventResourceBoost(TileWorld world, TitanTemplate titan, out PointsEvent resourceEvent, out int amount) {
        resourceEvent = null;
        amount = 0;
        PointsEvent[] events = GetBattleActiveEvents(world);
        if (events == null || events.Length <= 0)
            return false;

        // The first event in FindAll order that has an extra drop for this titan decides the
        // amount. The drop amount is floored, so 2.9 gives 2.
        foreach (PointsEvent evt in events) 
        {
            // Array.Find throws on a null array, so events without
            // ancientAdditionalDrops are skipped.
            AncientCurrencyDrop drop = evt.ancientAdditionalDrops == null ? null : Array.Find(evt.ancientAdditionalDrops, x => x.titan == titan.id);
            if (drop != null) 
            {
                resourceEvent = evt;
                amount = Mathf.FloorToInt(drop.dropAmount);
                return true;
            }
        }
        return false;
    }

    public static List<string> GetAllBattleBoostIdsRelatedToActiveEvent(TileWorld world)
    {
        List<string> ids = new List<string>();
        PointsEvent[] events = GetBattleActiveEvents(world);
        if (events == null || events.Length <= 0)
            return ids;
        // Ids are gathered from every matching event without removing duplicates.
        foreach (PointsEvent evt in events) 
        {
            if (evt.boostAdditionalDrops != null)
            {
                foreach (BoostCurrencyDrop drop in evt.boostAdditionalDrops)
                {
                    ids.Add(drop.boost);
                }
            }
        }
        return ids;
    }
    
    public static List<string> GetAllTitanIdsRelatedToActiveEvent(TileWorld world)
    {
        List<string> ids = new List<string>();
        PointsEvent[] events = GetBattleActiveEvents(world);
        if (events == null || events.Length <= 0)
            return ids;
        foreach (PointsEvent evt in events) 
        {
            if (evt.ancientAdditionalDrops != null)
            {
                foreach (AncientCurrencyDrop drop in evt.ancientAdditionalDrops)
                {
                    ids.Add(drop.titan);
                }
            }
        }
        return ids;
    }

    public static bool GetBattleBoostEventResourceBoost(TileWorld world, BaseBoost boost, out PointsEvent resourceEvent, out int amount) {
        resourceEvent = null;
        amount = 0;
        PointsEvent[] events = GetBattleActiveEvents(world);
        if (events == null || events.Length <= 0)
            return false;

        foreach (PointsEvent evt in events)
        {
            if (evt.boostAdditionalDrops != null)
            {
                // The first matching boost drop across the events wins, as in the titan lookup.
                BoostCurrencyDrop drop = Array.Find(evt.boostAdditionalDrops, x => x.boost == boost.id);
                if (drop != null)
                {
                    resourceEvent = evt;
                    amount = Mathf.FloorToInt(drop.dropAmount);
                    return true;
                }
            }
        }
        return false;
    }

    /**
     *  Return all the chips granted by the points events for the boosts in the world after battle. 
     */
    public static Resource[] GetEventResourceBoosts(TileWorld world)
    {
        PointsEvent resourceEvent;
        int amount;
        List<Resource> resources = new List<Resource>();
        
        // Each entry in BoostsUsed adds at most one resource, taken from the first event that
        // grants that boost.
        foreach (BaseBoost boost in world.AttackerState.BoostsUsed)
        {
            if (ResourceDropEventUtils.GetBattleBoostEventResourceBoost(world, boost, out resourceEvent, out amount))
            {
                resources.Add(ConfigUtils.CreateResource(resourceEvent.resourceType, amount));
            }
        }

        // The given titan adds at most one more resource; the result is empty when nothing
        // matches.
        if (world.Setup.TitanGiven != null)
        {
            if (ResourceDropEventUtils.GetTitanEventResourceBoost(world, world.Setup.TitanGiven, out resourceEvent, out amount))
            {
                resources.Add(ConfigUtils.CreateResource(resourceEvent.resourceType, amount));
            }
        }

        return resources.ToArray();
    }

}
