/*
 * Holds one alliance's member list and keeps it in step with server data. PopulateFromTO replaces
 * the list with the members the server sent, reusing existing AllianceMember objects matched by
 * clide. PopulateOnlineStatus stamps last-online times on known members. Each mutation fires
 * Changed through NotifyChanged. Role and member caps combine config limits with the alliance's
 * perk modifiers.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;

/// <summary>The members of one alliance, loaded from the server on demand; Changed fires on every change.</summary>
public class AllianceMembers
{
    private readonly Alliance alliance;
    public readonly List<AllianceMember> AllMembers = new List<AllianceMember>();
    public bool Loaded { get; private set; }
    public long OnlineStatusTime { get; private set; }
    public event Action Changed;

    public AllianceMembers(Alliance alliance)
    {
        this.alliance = alliance;
    }

    public List<AllianceMember> Members { get { return AllMembers; } }
    public List<AllianceMember> members { get { return AllMembers; } }

    public void NotifyChanged()
    {
        if (Changed != null) Changed();
    }

    public AllianceMember Find(string clide)
    {
        return AllMembers.Find(m => m.Clide == clide);
    }

    public AllianceMember FindOrAdd(string clide, string name)
    {
        var member = Find(clide);
        if (member == null)
        {
            AllMembers.Add(member = new AllianceMember(alliance, clide, name));
            NotifyChanged();
        }
        return member;
    }

    public AllianceMember Add(PlayerProfile profile, AllianceRole role)
    {
        var member = FindOrAdd(profile.Clide, profile.Name);
        // FindOrAdd may already have fired Changed for a new member; this fires it again after the
        // role is set, so listeners see the final role.
        member.Role = role;
        profile.AllianceMembership = member;
        NotifyChanged();
        return member;
    }

    public bool Remove(AllianceMember member)
    {
        if (!AllMembers.Remove(member)) return false;
        NotifyChanged();
        return true;
    }

    public int GetRoleCount(AllianceRole role) { return AllMembers.FindAll(m => m.Role == role).Count; }

    /// <summary>The role's configured limit plus what the alliance's perks for it add; 0 means the role is not unlocked yet.</summary>
    public uint GetMaxRoleCount(AllianceRole role)
    {
        if (role == null) return 0;
        // Example: a maxLimit of 3 with a perk value of 2.7 gives 3 + 2 = 5, because PerkBonus
        // truncates.
        return role.maxLimit + (role.perkModifierType != PerkModifierType.Unassigned ? PerkBonus(role.perkModifierType) : 0u);
    }

    public uint GetMaxMemberCount()
    {
        // Falls back to 50 when Globals is missing or its value is 0.
        uint cap = Config.Globals != null && Config.Globals.allianceMaxMembers > 0 ? Config.Globals.allianceMaxMembers : 50u;
        return cap + PerkBonus(PerkModifierType.AllianceMemberCapAdd);
    }

    uint PerkBonus(PerkModifierType type)
    {
        float v = alliance != null && alliance.Perks != null ? alliance.Perks.GetModifierValue(type, 0f) : 0f;
        // Zero or negative modifier values add nothing, and positive ones are truncated toward
        // zero by the cast.
        return v > 0f ? (uint)v : 0u;
    }

    /// <summary>Loads the members (once, unless forced) and calls loaded, or offline when there is no connection.</summary>
    public void Load(Action loaded, Action offline, int maxAgeSecs)
    {
        // Only a negative maxAgeSecs skips the request once members are loaded. Any other value, 0
        // included, asks the server again.
        if (Loaded && maxAgeSecs < 0)
        {
            if (loaded != null) loaded();
            return;
        }
        comms.GetAllianceMembersCommand.Request(alliance, resp => { if (loaded != null) loaded(); }, offline);
    }

    public void PopulateFromTO(AllianceMemberTO[] tos)
    {
        var kept = new List<AllianceMember>();
        // Existing objects are reused, so references to them survive. FindOrAdd may fire Changed
        // once for each new member before the final notification below.
        foreach (var to in tos ?? new AllianceMemberTO[0])
        {
            var member = FindOrAdd(to.clide, to.name);
            member.Name = to.name;
            member.Honor = to.honor;
            member.Flag = to.flag;
            member.Role = Config.Shared.GetAllianceRoleConfigById(to.role_id);
            kept.Add(member);
        }
        // Rebuilding from kept drops members the server no longer lists and orders the rest as the
        // server sent them.
        AllMembers.Clear();
        AllMembers.AddRange(kept);
        Loaded = true;
        NotifyChanged();
    }

    public bool HasRecentOnlineStatus()
    {
        // A status counts as recent for 60000 ms, one minute, of server time after the last
        // PopulateOnlineStatus.
        return OnlineStatusTime > 0 && ServerTime.Instance.GetCurrentTimeLong() - OnlineStatusTime < 60000;
    }

    public void LoadOnlineStatus(Action loaded, Action offline)
    {
        comms.GetOnlineStatusCommand.Request(alliance, resp => { if (loaded != null) loaded(); }, offline);
    }

    public void PopulateOnlineStatus(OnlineStatusTO[] statuses)
    {
        foreach (var s in statuses ?? new OnlineStatusTO[0])
        {
            var member = Find(s.clide);
            // Statuses for clides that are not in the list are ignored, not added.
            if (member != null) member.LastOnlineTime = s.lastOnlineTime;
        }
        OnlineStatusTime = ServerTime.Instance.GetCurrentTimeLong();
        NotifyChanged();
    }
}
