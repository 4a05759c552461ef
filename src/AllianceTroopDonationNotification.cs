using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>A troop donated by an alliance member: the user's own received troops grow by it.</summary>
public class AllianceTroopDonationNotification : NotificationBase
{
    public TroopDonationTO Donation;

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        Donation = notificationTo.troopDonation;
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        if (Donation != null && Profile != null && (string.IsNullOrEmpty(Donation.targetClide) || Donation.targetClide == Profile.Clide))
        {
            Profile.DonatedTroops.AddReceivedTroop(Donation);
        }
    }
}
