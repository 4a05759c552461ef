using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

/// <summary>
/// Player component for guardian mode: a player who reaches the honour threshold is invited and,
/// once enrolled, stays until honour drops below the drop-out threshold. Outside guardian mode
/// honour cannot rise past the threshold.
/// </summary>
public class UserGuardianMode : PlayerComponent
{
    public bool IsEnrolled { get; private set; }

    public event System.Action Changed;

    public static bool Enabled
    {
        get { return Config.Features != null && ConfigUtils.Resolve(Config.Features.guardianModeEnabled, false); }
    }

    static GuardianModeConfig Settings
    {
        get { return Config.Globals.guardianMode; }
    }

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);
        IsEnrolled = to.guardianModeActive;
    }

    public override void PopulateToTO(PlayerTO to)
    {
        base.PopulateToTO(to);
        to.guardianModeActive = IsEnrolled;
    }

    public void SetActive(bool active)
    {
        if (IsEnrolled == active)
        {
            return;
        }
        IsEnrolled = active;
        Logger.InfoCh("guardian", "Guardian mode " + (active ? "joined" : "left"));
        if (Changed != null)
        {
            Changed();
        }
    }

    /// <summary>Honour still needed to reach the guardian threshold; 0 once there.</summary>
    public int GetHonorRequiredToStart()
    {
        if (Settings == null)
        {
            return int.MaxValue;
        }
        int required = (int)Settings.guardianModeHonourThreshold - Profile.Resources.Get(ResourceType.Honour);
        return required > 0 ? required : 0;
    }

    /// <summary>
    /// Returns the honour total guardian mode allows: capped at the threshold when not enrolled,
    /// and dropping out of guardian mode when an enrolled total falls below the drop-out threshold.
    /// </summary>
    public int TryChangeHonor(int total)
    {
        if (!Enabled || Settings == null)
        {
            return total;
        }
        if (IsEnrolled)
        {
            if (total < Settings.guardianModeDropOutHonourThreshold)
            {
                SetActive(false);
            }
            return total;
        }
        return total > Settings.guardianModeHonourThreshold ? (int)Settings.guardianModeHonourThreshold : total;
    }

    /// <summary>The arena season (a points event scored in arena season points) visible now, if any.</summary>
    public PointsEvent FindVisibleSeason()
    {
        if (Config.LiveConfig == null || !ConfigUtils.Resolve(Config.Features.guardianSeasons, true))
        {
            return null;
        }
        long now = ServerTime.NowMs;
        return System.Array.Find(Config.LiveConfig.pointsEvents,
            e => e.resourceType == ResourceType.ArenaSeasonPoints && e.IsPublishedForPlayer() && e.IsVisible(now));
    }

    /// <summary>A finished battle may have changed honour, so enrolment is checked again.</summary>
    public void OnBattleFinished(TileWorld world)
    {
        TryChangeHonor(Profile.Resources.Get(ResourceType.Honour));
    }
}
