using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>A request to join the alliance (or its answer), shown in the alliance chat for members who may approve it.</summary>
public class AllianceMembershipNotification : NotificationBase
{
    public AllianceMembershipRequestTO membership;
    /// <summary>Set once this user approved or declined, so the item stops offering the buttons.</summary>
    public bool UserResponded;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        membership = notificationTo.membership;
    }

    public string GetDisplayString()
    {
        string name = membership != null ? membership.playerName : string.Empty;
        var status = membership != null ? membership.status : AllianceMembershipRequestTO.AllianceMembershipStatus.Unknown;
        switch (status)
        {
            case AllianceMembershipRequestTO.AllianceMembershipStatus.Approved:
                return Lang.Tran("alliance-request-approved", "player", name, "[player] has joined the Kingdom");
            case AllianceMembershipRequestTO.AllianceMembershipStatus.Rejected:
                return Lang.Tran("alliance-request-declined", "player", name, "[player]'s request was declined");
            default:
                return Lang.Tran("alliance-request-join", "player", name, "[player] would like to join the Kingdom");
        }
    }

    protected override void OnAddedHistoric()
    {
        base.OnAddedHistoric();
        AddToChannel();
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        // The user's own request was approved: claim the place, which joins and loads the alliance.
        if (Profile != null && membership != null && membership.clide == Profile.Clide && !Profile.InAlliance
            && membership.status == AllianceMembershipRequestTO.AllianceMembershipStatus.Approved)
        {
            Profile.MembershipRequest = null;
            comms.ClaimMembershipCommand.CreateAndEnqueue(membership.allianceId);
        }
        AddToChannel();
    }

    void AddToChannel()
    {
        Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance, true).Add(this, false);
    }
}
