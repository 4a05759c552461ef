using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>The alliance moved to another league: the local copy is refreshed and the change told in the alliance chat.</summary>
public class AllianceLeagueChangeNotification : NotificationBase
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
            AddToAllianceChat(Lang.Tran("alliance-league-changed", "level", Alliance.level.ToString(), "Your Kingdom is now at league [level]"));
        }
    }
}
