/*
 * Carries a contest's move to another stage from a server notification into the profile.
 * PopulateFromTo copies the contest state, and OnAddedNonHistoric hands it to the profile's
 * contests.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>A contest moved to another stage.</summary>
public class ContestStateChangeNotification : NotificationBase
{
    public ContestTO Contest;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        Contest = notificationTo.contestState;
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        if (Contest != null && Profile != null)
        {
            // Live maps to Live; any other period maps to at-sync.
            Profile.Contests.UpdateState(Contest, period == NotificationPeriod.Live ? ContestStateUpdatePeriod.Live : ContestStateUpdatePeriod.AtSync);
        }
    }
}
