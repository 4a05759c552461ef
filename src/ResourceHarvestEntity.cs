/*
 * Tracks a production building's stored resource as the time since the last harvest times its
 * per-second rate, capped; a press queues a harvest command when anything is stored, and the
 * harvest time is saved to and restored from the layout as a Unix timestamp.
 */
using System;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A production building's store: it fills at its production rate up to its cap since the last
/// harvest, and a press on its badge collects it.
/// </summary>
public class ResourceHarvestEntity : EntityComponent, EntityInteractable
{
    public DateTime lastHarvestTime;

    public ResourceType ResourceType
    {
        get { return TemplateAsBuilding.productionResource; }
    }

    public int GetResourceAmountForTime(DateTime time)
    {
        BuildingTemplate template = TemplateAsBuilding;
        // A building with work in progress produces nothing: the amount reads 0, so a press on its
        // badge does nothing.
        if (Building != null && Building.WorkInProgress)
        {
            return 0;
        }
        double seconds = Math.Max(0.0, (time - lastHarvestTime).TotalSeconds);
        int amount = (int)(seconds * template.productionResourcePerSec);
        // A cap of 0 or less means no cap. For example, 90 s at 2 per second gives 180, which is
        // capped to 100 when the cap is 100.
        return template.productionResourceCap > 0 ? Mathf.Min(amount, template.productionResourceCap) : amount;
    }

    public void Harvest(DateTime time, int amount)
    {
        lastHarvestTime = time;
        TileLogger.Log(this, () => "Harvested " + amount + " " + ResourceType);
    }

    public bool PressedOnCanvasView()
    {
        if (GetResourceAmountForTime(ServerTime.Instance.GetCurrentTime()) > 0)
        {
            comms.HarvestResourceCommand.CreateAndEnqueue(this);
            return true;
        }
        return false;
    }

    public override void PopulateFromLayoutTO(LayoutEntity to)
    {
        // A missing or zero stored time starts the store empty from the current server time.
        lastHarvestTime = to.building != null && to.building.lastHarvestTime > 0 ? DateUtils.UnixTimeStampToDateTime(to.building.lastHarvestTime) : ServerTime.Instance.GetCurrentTime();
    }

    public override void PopulateToLayoutTO(LayoutEntity to)
    {
        if (to.building == null)
        {
            to.building = new BuildingState(Config.GameHandle.Root);
        }
        to.building.lastHarvestTime = DateUtils.DateTimeToUnixMSTimestamp(lastHarvestTime);
    }
}
