using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// Player component for alliance troop donations: the troops received and not yet used in battle,
/// the open donation requests seen in chat, and the cooldown on asking for more.
/// </summary>
public class UserDonatedTroops : PlayerComponent
{
    public readonly List<TroopDonationTO> ReceivedTroops = new List<TroopDonationTO>();
    public readonly List<NotificationBase> Requests = new List<NotificationBase>();
    public DateTime LastRequestTime = DateTime.MinValue;

    public event Action Changed;

    public override void PopulateFromTO(PlayerTO to)
    {
        base.PopulateFromTO(to);
        ReceivedTroops.Clear();
        if (to.receivedTroops != null)
        {
            ReceivedTroops.AddRange(to.receivedTroops);
        }
        LastRequestTime = to.lastTroopRequestTime > 0 ? DateUtils.UnixTimeStampToDateTime(to.lastTroopRequestTime) : DateTime.MinValue;
    }

    public override void PopulateToTO(PlayerTO to)
    {
        base.PopulateToTO(to);
        to.receivedTroops = ReceivedTroops.ToArray();
        to.lastTroopRequestTime = LastRequestTime > DateTime.MinValue ? DateUtils.DateTimeToUnixMSTimestamp(LastRequestTime) : 0;
    }

    /// <summary>The troops received that no battle has used yet; a copy, in arrival order.</summary>
    public List<TroopDonationTO> GetUnSpentReceivedTroops()
    {
        return new List<TroopDonationTO>(ReceivedTroops);
    }

    public void AddReceivedTroop(TroopDonationTO troop)
    {
        ReceivedTroops.Add(troop);
        OnChanged();
    }

    /// <summary>Removes the troops a battle deployed from the received troops.</summary>
    public void SpendReceivedTroop(List<TroopDonationTO> donations)
    {
        if (donations == null)
        {
            return;
        }
        foreach (var spent in donations)
        {
            int index = ReceivedTroops.IndexOf(spent);
            if (index < 0)
            {
                index = ReceivedTroops.FindIndex(t => t.troopId == spent.troopId);
            }
            if (index >= 0)
            {
                ReceivedTroops.RemoveAt(index);
            }
        }
        OnChanged();
    }

    /// <summary>The portal of the alliance's portal level (its AllianceMaxPortalLevel perk); null outside an alliance or at level 0.</summary>
    public AlliancePortalTemplate GetUserPortalTemplate()
    {
        var alliance = Profile.Alliance;
        if (alliance == null)
        {
            return null;
        }
        int level = (int)alliance.Perks.GetModifierValue(PerkModifierType.AllianceMaxPortalLevel, 0f);
        AlliancePortalTemplate best = null;
        foreach (var portal in Config.Shared.alliancePortals)
        {
            if (portal.portalLevel <= level && (best == null || portal.portalLevel > best.portalLevel))
            {
                best = portal;
            }
        }
        return best;
    }

    /// <summary>Why the player cannot ask for troops now; null when a request is possible.</summary>
    public string GetRequestErrorMessage()
    {
        if (!Profile.InAlliance)
        {
            return Lang.Tran("alliportal-noalliance-body", "Join a Kingdom to request troops.");
        }
        if (GetUserPortalTemplate() == null)
        {
            return Lang.Tran("alliportal-noportal-body", "Your Kingdom has not built a Donation Portal yet.");
        }
        return null;
    }

    public TimeSpan GetRequestCoolDownLeft()
    {
        if (LastRequestTime == DateTime.MinValue)
        {
            return TimeSpan.Zero;
        }
        var left = LastRequestTime.AddSeconds(Config.Globals.troopDonationReqCooldownSeconds) - ServerTime.Instance.GetCurrentTime();
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    public Resource CostToSkip
    {
        get { return Config.Globals.troopDonationReqSkipPrice; }
    }

    public void AddRequest(NotificationBase request)
    {
        if (!Requests.Contains(request))
        {
            Requests.Add(request);
            OnChanged();
        }
    }

    public void ClearRequests()
    {
        Requests.Clear();
        OnChanged();
    }

    void OnChanged()
    {
        if (Changed != null)
        {
            Changed();
        }
    }
}
