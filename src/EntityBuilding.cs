using System;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A building's work state: construction, upgrade or removal started at WorkStartTime and done once
/// its seconds have passed, plus repair after the village was attacked.
/// </summary>
public class EntityBuilding : EntityComponent
{
    public event Action<EntityBuilding> WorkChanged;

    /// <summary>The building this one is placed upon, if any; such buildings are not saved in layouts.</summary>
    public EntityBuilding PlacementParent;

    public bool WorkInProgress { get; private set; }
    public bool BeingBuilt { get; private set; }
    public bool BeingRemoved { get; private set; }
    public BuildingTemplate UpgradeTarget { get; private set; }
    public DateTime WorkStartTime { get; private set; }

    /// <summary>The entity that took this one's place when an upgrade finished.</summary>
    public TileEntity ReplacedBy { get; private set; }

    public bool Repairing { get; private set; }

    /// <summary>Level to count this building as: one below its template while first being built.</summary>
    public int EffectiveLevel
    {
        get { return BeingBuilt ? Math.Max(0, Template.level - 1) : Template.level; }
    }

    public BannerTemplate ProvidesBanner
    {
        get { return BeingBuilt ? null : TemplateAsBuilding.banner; }
    }

    public BuildingTemplate FindNextLevel(bool showHidden = false)
    {
        return EntityConfigUtils.FindNextBuildingLevel(TemplateAsBuilding, showHidden);
    }

    public bool IsSellable()
    {
        return !WorkInProgress && ConfigUtils.HasCost(Template.sellValue);
    }

    public bool IsRemovableObstacle()
    {
        return EntityConfigUtils.HasTag(Template, "obstacle");
    }

    private static DateTime Now
    {
        get { return ServerTime.Instance.GetCurrentTime(); }
    }

    /// <summary>Seconds the current work takes in total.</summary>
    public int WorkDuration
    {
        get
        {
            if (!WorkInProgress)
            {
                return 0;
            }
            return UpgradeTarget != null && !BeingBuilt ? UpgradeTarget.upgradeSecs : Template.upgradeSecs;
        }
    }

    public TimeSpan GetTimeRemainingToFinish()
    {
        if (!WorkInProgress)
        {
            return TimeSpan.Zero;
        }
        TimeSpan left = WorkStartTime.AddSeconds(WorkDuration) - Now;
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    public float GetWorkProgress()
    {
        int duration = WorkDuration;
        return duration <= 0 ? 1f : Mathf.Clamp01(1f - (float)GetTimeRemainingToFinish().TotalSeconds / duration);
    }

    public bool CanFinishWork()
    {
        return WorkInProgress && GetTimeRemainingToFinish() <= TimeSpan.Zero;
    }

    /// <summary>Premium currency to finish the current work now.</summary>
    public int GetSkipWorkCost()
    {
        return TimeCost.GetCostForTime(GetTimeRemainingToFinish());
    }

    /// <summary>A newly bought building starts being constructed now.</summary>
    public void StartBuilding()
    {
        StartWork(TemplateAsBuilding, true, false, Now);
    }

    /// <summary>A building given as a reward: under construction with its time already passed.</summary>
    public void SetBuildingReadyForCompletion(BuildingTemplate template)
    {
        StartWork(template, true, false, Now.AddSeconds(-template.upgradeSecs));
    }

    public void StartUpgrade(BuildingTemplate target)
    {
        StartWork(target, false, false, Now);
        Owner.OnBuildingStartUpgrade(this);
    }

    /// <summary>Starts clearing this building (obstacle removal, or selling when finished at once).</summary>
    public void StartRemove()
    {
        StartWork(null, false, true, Now);
    }

    private void StartWork(BuildingTemplate target, bool beingBuilt, bool beingRemoved, DateTime startTime)
    {
        WorkInProgress = true;
        UpgradeTarget = target;
        BeingBuilt = beingBuilt;
        BeingRemoved = beingRemoved;
        WorkStartTime = startTime;
        AnnounceWorkChanged();
    }

    /// <summary>
    /// Completes the work: a removal removes the building, an upgrade replaces it with a new entity
    /// of the target template at the same place and id.
    /// </summary>
    public void FinishWork()
    {
        if (!WorkInProgress)
        {
            return;
        }
        WorkInProgress = false;
        if (BeingRemoved)
        {
            BeingRemoved = false;
            entity.Remove();
        }
        else if (BeingBuilt || UpgradeTarget == null || UpgradeTarget == Template)
        {
            BeingBuilt = false;
            UpgradeTarget = null;
            Owner.OnBuildingFinished(this);
        }
        else
        {
            BuildingTemplate target = UpgradeTarget;
            UpgradeTarget = null;
            TilePosition tile = Position.Tile;
            LayoutEntity layout = new LayoutEntity(Config.GameHandle.Root);
            entity.PopulateToLayoutTO(layout);
            if (layout.building != null)
            {
                layout.building.upgradeTargetId = string.Empty;
                layout.building.upgradeStartTime = 0;
            }
            layout.entityId = target.id;
            entity.RemoveImmediately();
            TileEntity replacement = World.Factory.Create(target, Owner);
            replacement.PopulateFromLayoutTO(layout);
            replacement.Position.SetTopLeftPosition(tile.x, tile.y);
            World.Entities.Add(replacement);
            // The editor's next tick hands a selection on to the replacement.
            ReplacedBy = replacement;
            Owner.OnBuildingFinished(replacement.Building);
        }
        AnnounceWorkChanged();
    }

    /// <summary>Shows the building damaged; it heals back over the configured repair time.</summary>
    public void StartRepairing()
    {
        if (Status.MaxHealth > 0f)
        {
            Repairing = true;
            Status.SetHealth(Status.MaxHealth * 0.1f);
            // With the home village shown the repair bar goes up now; else once the village's view is made.
            if (World.Setup.IsUserHomeworld && WorldView.Current != null && WorldView.Current.World == World)
            {
                RepairingOverlay.Create(Entity);
            }
        }
    }

    public override void Tick(float deltaTime)
    {
        if (Repairing)
        {
            float seconds = Mathf.Max(0.1f, Config.WorldConfig.defaultRepairingSeconds);
            Status.SetHealth(Mathf.Min(Status.MaxHealth, Status.Health + Status.MaxHealth * deltaTime / seconds));
            Repairing = Status.HealthRatio < 1f;
        }
    }

    public override void PopulateViewComponents(GameObject go)
    {
        base.PopulateViewComponents(go);
        if (go.GetComponent<BuildingViewComponent>() == null)
        {
            go.AddComponent<BuildingViewComponent>();
        }

        if (World.Setup.IsUserHomeworld)
        {
            if (Repairing)
            {
                RepairingOverlay.Create(Entity);
            }
            // The titan shrine (a building classified as Titan) flags when a titan can be upgraded.
            if (EntityConfigUtils.GetBuildingType(TemplateAsBuilding) == BuildingType.Titan)
            {
                TitanShrineOverlay.Create(Entity);
            }
        }
    }

    public override void PopulateFromLayoutTO(LayoutEntity to)
    {
        BuildingState state = to.building;
        if (state != null && state.upgradeStartTime > 0)
        {
            DateTime start = DateUtils.UnixTimeStampToDateTime(state.upgradeStartTime);
            if (string.IsNullOrEmpty(state.upgradeTargetId))
            {
                StartWork(null, false, true, start);
            }
            else if (state.upgradeTargetId == to.entityId)
            {
                StartWork(Config.Shared.GetBuildingById(state.upgradeTargetId), true, false, start);
            }
            else
            {
                StartWork(Config.Shared.GetBuildingById(state.upgradeTargetId), false, false, start);
            }
        }
    }

    public override void PopulateToLayoutTO(LayoutEntity to)
    {
        if (!WorkInProgress)
        {
            return;
        }
        if (to.building == null)
        {
            to.building = new BuildingState(Config.GameHandle.Root);
        }
        to.building.upgradeStartTime = DateUtils.DateTimeToUnixMSTimestamp(WorkStartTime);
        to.building.upgradeTargetId = BeingRemoved ? string.Empty : BeingBuilt ? to.entityId : UpgradeTarget.id;
    }

    private void AnnounceWorkChanged()
    {
        if (WorkChanged != null)
        {
            WorkChanged(this);
        }
    }
}
