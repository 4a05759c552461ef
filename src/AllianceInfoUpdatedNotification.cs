using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>The alliance's details changed: the local copy is refreshed and the message of the day shown.</summary>
public class AllianceInfoUpdatedNotification : NotificationBase
{
    public AllianceTO Alliance;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        Alliance = notificationTo.alliance;
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        if (Alliance != null)
        {
            Session.Instance.Alliances.PopulateFromTO(Alliance, true);
        }
        if (Profile != null)
        {
            Profile.Records.InsertAllianceMotDIfRequired();
        }
    }
}
