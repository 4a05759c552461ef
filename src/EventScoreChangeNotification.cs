/*
 * Carries the event scores from a notification and, when the notification is added as
 * non-historic, overwrites the session's event scores with them.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>The server's event scores for the player, replacing the local ones.</summary>
public class EventScoreChangeNotification : NotificationBase
{
    public EventScoreTO Scores;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        Scores = notificationTo.eventScore;
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        // Nothing is copied when the notification had no scores or the session has no score store.
        if (Scores != null && Session.Instance.EventScores != null)
        {
            Session.Instance.EventScores.PopulateFromTO(Scores);
        }
    }
}
