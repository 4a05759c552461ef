using UnityEngine;

/// <summary>Panel showing one member's troop request: who asks, their comment and how many troops were given.</summary>
public class AlliPortalDonatePlayerPanel : MonoBehaviour
{
    [SerializeField] protected UILabel nameLbl;
    [SerializeField] protected UILabel commentLbl;
    [SerializeField] protected UILabel countLbl;

    protected AllianceTroopDonationRequestNotification notification;

    public virtual void Populate(AllianceTroopDonationRequestNotification notification)
    {
        this.notification = notification;
        if (nameLbl) nameLbl.text = notification.RequesterName;
        if (commentLbl) commentLbl.text = notification.Comment;
        if (countLbl) countLbl.text = notification.Donations.Count.ToString();
    }
}
