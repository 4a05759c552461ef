using UnityEngine;

/// <summary>Panel showing one member's troop request: who asks, their comment and how many troops were given, kept up as donations come.</summary>
public class AlliPortalDonatePlayerPanel : MonoBehaviour
{
    [SerializeField] protected UILabel nameLbl;
    [SerializeField] protected UILabel commentLbl;
    [SerializeField] protected UILabel countLbl;

    protected AllianceTroopDonationRequestNotification notification;

    public virtual void Populate(AllianceTroopDonationRequestNotification notification)
    {
        if (this.notification != null) this.notification.Changed -= ShowCount;
        this.notification = notification;
        notification.Changed += ShowCount;
        if (nameLbl) nameLbl.text = notification.RequesterName;
        if (commentLbl) commentLbl.text = notification.Comment;
        ShowCount();
    }

    void ShowCount()
    {
        if (countLbl) countLbl.text = notification.Donations.Count.ToString();
    }

    void OnDestroy()
    {
        if (notification != null) notification.Changed -= ShowCount;
    }
}
