/*
 * Keeps the alliance's project statuses, at most one per template id. PopulateFromTO rebuilds the
 * list from a server sync. UpdateFromTO applies a single update to the existing entry, so
 * listeners on that entry stay attached. Lookups go by template id or upgrade path, and
 * IsReadyForDonation combines the in-progress state with the project and player cooldowns in
 * server time.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>An alliance's projects: the server's status of each, one entry per project template.</summary>
public class AllianceProjects
{
    private readonly Alliance alliance;
    public readonly List<AllianceProjectStatus> States = new List<AllianceProjectStatus>();
    public bool Loaded { get; private set; }

    public AllianceProjects(Alliance alliance)
    {
        this.alliance = alliance;
    }

    public void PopulateFromTO(AllianceProjectStatusTO[] projects)
    {
        // Clearing first makes every entry new after a sync, so listeners on the old status
        // objects stop getting events.
        States.Clear();
        foreach (var p in projects ?? new AllianceProjectStatusTO[0])
        {
            // Duplicates in the array collapse into one entry, and the last one wins.
            UpdateFromTO(p, NotificationPeriod.AtSync);
        }
        Loaded = true;
    }

    public AllianceProjectStatus FindByTemplateId(string templateId)
    {
        return States.Find(s => s.TemplateId == templateId);
    }

    /// <summary>Applies one project's new status, keeping the existing entry (and its listeners) when there is one.</summary>
    public AllianceProjectStatus UpdateFromTO(AllianceProjectStatusTO status, NotificationPeriod period)
    {
        var state = FindByTemplateId(status.projectTemplateId);
        if (state == null)
        {
            state = new AllianceProjectStatus(status);
            States.Add(state);
        }
        else
        {
            state.UpdateFromTO(status);
        }
        return state;
    }

    public AllianceProjectStatus FindOrCreateStateByTemplateId(string templateId)
    {
        // When no entry exists, this creates a placeholder status that holds only the template id.
        return FindByTemplateId(templateId) ?? UpdateFromTO(new AllianceProjectStatusTO { projectTemplateId = templateId }, NotificationPeriod.Live);
    }

    public AllianceProjectStatus GetCurrentStatusByUpgradePath(string upgradePathId)
    {
        // Returns the first entry whose template is on that path. Entries whose template is
        // missing from config never match.
        return States.Find(s => s.Template != null && s.Template.upgradePath_id == upgradePathId);
    }

    public AllianceProjectStatus GetInProgressProjectStatus(AllianceProjectTemplate template)
    {
        var state = template != null ? GetCurrentStatusByUpgradePath(template.upgradePath_id) : null;
        return state != null && state.InProgress ? state : null;
    }

    /// <summary>Ready once the project runs and the player's own donation cooldown is over.</summary>
    public bool IsReadyForDonation(AllianceProjectTemplate template)
    {
        var state = GetInProgressProjectStatus(template);
        if (state == null)
        {
            return false;
        }
        long now = ServerTime.Instance.GetCurrentTimeLong();
        string clide = Session.HasProfile ? Session.Instance.Profile.Clide : null;
        var mine = state.Donations.Find(d => d.clide == clide);
        // The project-wide cooldown and the player's own cooldown must both have passed. A player
        // with no donation entry waits only for the first.
        return state.To.cooldownEndTime <= now && (mine == null || mine.cooldownTimestamp <= now);
    }
}
