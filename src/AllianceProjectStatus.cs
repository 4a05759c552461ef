/*
 * Wraps the server's status record for one alliance project, resolves its template from config and
 * keeps a copy of its donation list. UpdateFromTO replaces the whole record and fires Updated,
 * then fires Completed only on the change into completed. UpdateDonation patches one member's
 * donation and the project total in place, then fires Updated.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>The live state of one alliance project (from the server's status), with events for the map UI.</summary>
[Serializable]
public class AllianceProjectStatus
{
    public AllianceProjectStatusTO To { get; private set; }
    public AllianceProjectTemplate Template { get; private set; }
    public readonly List<AllianceProjectDonationTO> Donations = new List<AllianceProjectDonationTO>();

    public event Action Updated;
    public event Action Completed;

    public AllianceProjectStatus(AllianceProjectStatusTO to)
    {
        UpdateFromTO(to);
    }

    public string TemplateId { get { return To.projectTemplateId; } }
    public bool IsCompleted { get { return To.completed; } }
    public bool InProgress { get { return To.inProgress; } }
    /// <summary>Unix ms when the project runs out; 0 when it does not.</summary>
    public long Expiry { get { return To.expiryTime; } }

    public void UpdateFromTO(AllianceProjectStatusTO to)
    {
        // Read before To is replaced, so Completed fires only when a project turns completed. From
        // the constructor no listener can be attached yet, so it cannot fire there.
        bool wasCompleted = To != null && To.completed;
        To = to;
        Template = Config.Shared != null ? Config.Shared.GetAllianceProjectById(to.projectTemplateId) : null;
        Donations.Clear();
        if (to.donations != null)
        {
            Donations.AddRange(to.donations);
        }
        OnUpdated();
        if (to.completed && !wasCompleted && Completed != null)
        {
            Completed();
        }
    }

    /// <summary>Applies a member's donation: their total and the project's total.</summary>
    public void UpdateDonation(AllianceProjectDonationNotifcationTO donation)
    {
        var entry = Donations.Find(d => d.clide == donation.clide);
        if (entry == null)
        {
            entry = new AllianceProjectDonationTO { clide = donation.clide };
            Donations.Add(entry);
        }
        // Sets the member's total to the notification's value rather than adding to it.
        entry.donated = donation.playerDonated;
        To.totalDonated = donation.totalDonated;
        // Writes the list back into To, so To.donations matches Donations after a donation patch.
        To.donations = Donations.ToArray();
        OnUpdated();
    }

    void OnUpdated()
    {
        if (Updated != null)
        {
            Updated();
        }
    }
}
