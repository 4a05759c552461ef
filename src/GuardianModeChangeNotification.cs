/*
 * Reads the guardian mode flag from a server notification and, only when it arrives live rather
 * than from history, switches the profile's guardian mode to match.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>The server moved the player into or out of guardian mode.</summary>
public class GuardianModeChangeNotification : NotificationBase
{
    public bool Active;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        Active = notificationTo.guardianModeActive;
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        if (Profile != null)
        {
            Profile.GuardianMode.SetActive(Active);
        }
    }
}
