/*
 * Holds the player's flag, league, mithril, name changes left and daily campaign info, plus a set
 * of switch ids mirrored into profileExtraTo.switches. PopulateFromTO reloads the set from
 * profileExtraTo and the plain fields from the TO's profile, and PopulateToTO writes those fields
 * back. SwitchesChanged fires after every reload and after SetSwitches adds anything new.
 */
using System;
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>The player's standing: flag, league, mithril owned, name changes left, daily campaign progress and the switches set (tutorial steps and such).</summary>
public class PlayerInfo : PlayerComponent
{
    private readonly HashSet<string> switches = new HashSet<string>();

    public PersonalFlag Flag;
    public int LeagueLevel;
    public int OwnedMithril;
    public int NameChangesAvailable;
    public DailyCampaignInfoTO DailyCampaign = new DailyCampaignInfoTO();
    public event Action SwitchesChanged;

    public int TutorialGroup
    {
        get { return profileExtraTo.tutorialGroup; }
    }

    public bool TutorialFinished
    {
        get { return HasSwitch("tutorialfinished"); }
    }

    public bool HasSwitch(string id)
    {
        return id != null && switches.Contains(id);
    }

    /// <summary>Sets the switches given; returns those that were not set before.</summary>
    public List<string> SetSwitches(IEnumerable<string> ids)
    {
        var added = new List<string>();
        // HashSet.Add returns false for ids already set, so an id repeated in the input is
        // reported once.
        foreach (var id in ids)
            if (switches.Add(id)) added.Add(id);
        // The whole set is copied back on every call, even when nothing was added, and it comes
        // out in HashSet order.
        profileExtraTo.switches = new List<string>(switches).ToArray();
        if (added.Count > 0 && SwitchesChanged != null) SwitchesChanged();
        return added;
    }

    public void SetPersonalFlag(PersonalFlag flag)
    {
        Flag = flag;
    }

    public override void PopulateFromTO(PlayerTO to)
    {
        // Cleared first, so switches missing from the new profileExtraTo are dropped.
        switches.Clear();
        if (profileExtraTo.switches != null) switches.UnionWith(profileExtraTo.switches);
        var p = to.profile;
        // With no profile in the TO, the previous flag, league, mithril and name-change values
        // stay.
        if (p != null)
        {
            Flag = p.flag;
            LeagueLevel = p.leagueLevel;
            OwnedMithril = p.ownedMithril;
            NameChangesAvailable = p.nameChangesAvailable;
        }
        DailyCampaign = to.dailyCampaign ?? new DailyCampaignInfoTO();
        // Fires on every reload, even when the set came out unchanged.
        if (SwitchesChanged != null) SwitchesChanged();
    }

    public override void PopulateToTO(PlayerTO to)
    {
        if (to.profile == null) to.profile = new ProfileTO();
        to.profile.flag = Flag;
        to.profile.leagueLevel = LeagueLevel;
        to.profile.ownedMithril = OwnedMithril;
        to.profile.nameChangesAvailable = NameChangesAvailable;
        to.dailyCampaign = DailyCampaign;
    }

    /// <summary>A name is valid when, trimmed, its length lies within the configured bounds.</summary>
    public static bool IsNameValid(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return false;
        }
        // Example: with bounds 3 and 12, "  Bob  " trims to length 3 and is valid, while an
        // all-space name trims to 0 and fails.
        int length = name.Trim().Length;
        return length >= Config.Globals.minPlayerName && length <= Config.Globals.maxPlayerName;
    }
}
