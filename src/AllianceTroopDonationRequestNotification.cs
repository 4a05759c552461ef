/*
 * A troop donation request shown in chat. It keeps the request record and a local list of
 * donations made to it. When added, whether historic or live, it registers with the profile's
 * donated troops and the alliance chat channel. It fires Changed when the user adds or takes back
 * a donation.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>An alliance member's request for troops, shown in the alliance chat with the donations made to it.</summary>
public class AllianceTroopDonationRequestNotification : NotificationBase
{
    public TroopDonationRequestTO Request = new TroopDonationRequestTO();
    public readonly List<TroopDonationTO> Donations = new List<TroopDonationTO>();

    public event System.Action Changed;

    public string RequesterClide { get { return Request.requesterClide; } }
    public string RequesterName { get { return Request.requesterName; } }
    public string Comment { get { return Request.comment; } }

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        // A missing request becomes an empty record, so the accessor properties never see null.
        Request = notificationTo.troopDonationRequest ?? new TroopDonationRequestTO();
        Donations.Clear();
        Donations.AddRange(Request.donations);
    }

    public bool HasDonation(string donorClide)
    {
        // Lets the UI check whether a donor has already given to this request.
        return Donations.Exists(d => d.donorClide == donorClide);
    }

    public void AddUserDonation(TroopDonationTemplate troop)
    {
        // Recorded locally at once; CancelUserDonation removes it again if the server refuses it.
        Donations.Add(new TroopDonationTO { troopId = troop.troop_id, donorClide = Profile != null ? Profile.Clide : null, targetClide = RequesterClide });
        OnChanged();
    }

    /// <summary>Takes back the user's donation of this troop when the server refused it.</summary>
    public void CancelUserDonation(TroopDonationTemplate troop)
    {
        string clide = Profile != null ? Profile.Clide : null;
        // Removes the last matching entry, so the most recent of several donations of the same
        // troop is the one taken back.
        int index = Donations.FindLastIndex(d => d.donorClide == clide && d.troopId == troop.troop_id);
        if (index >= 0)
        {
            Donations.RemoveAt(index);
            OnChanged();
        }
    }

    void OnChanged()
    {
        if (Changed != null)
        {
            Changed();
        }
    }

    protected override void OnAddedHistoric()
    {
        base.OnAddedHistoric();
        Add();
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        Add();
    }

    void Add()
    {
        if (Profile != null)
        {
            Profile.DonatedTroops.AddRequest(this);
        }
        Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance, true).Add(this, false);
    }
}
