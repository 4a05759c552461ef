using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>An alliance's projects: the server's status of each, by project template id.</summary>
public class AllianceProjects
{
    private readonly Alliance alliance;
    public readonly Dictionary<string, AllianceProjectStatusTO> States = new Dictionary<string, AllianceProjectStatusTO>();
    public bool Loaded { get; private set; }

    public AllianceProjects(Alliance alliance)
    {
        this.alliance = alliance;
    }

    public void PopulateFromTO(AllianceProjectStatusTO[] projects)
    {
        States.Clear();
        foreach (var p in projects ?? new AllianceProjectStatusTO[0]) States[p.projectId] = p;
        Loaded = true;
    }

    /// <summary>Replaces one project's status; returns the previous one.</summary>
    public AllianceProjectStatusTO UpdateFromTO(string projectId, AllianceProjectStatusTO status)
    {
        AllianceProjectStatusTO old;
        States.TryGetValue(projectId, out old);
        States[projectId] = status;
        return old;
    }

    public AllianceProjectStatusTO FindOrCreateStateByTemplateId(string templateId)
    {
        AllianceProjectStatusTO state;
        if (!States.TryGetValue(templateId, out state)) States[templateId] = state = new AllianceProjectStatusTO { projectId = templateId };
        return state;
    }

    public AllianceProjectStatusTO GetCurrentStatusByUpgradePath(string upgradePathId)
    {
        foreach (var state in States.Values)
        {
            var template = Config.Shared.GetAllianceProjectById(state.projectId);
            if (template != null && template.upgradePath_id == upgradePathId) return state;
        }
        return null;
    }

    public AllianceProjectStatusTO GetInProgressProjectStatus(AllianceProjectTemplate template)
    {
        var state = template != null ? GetCurrentStatusByUpgradePath(template.upgradePath_id) : null;
        return state != null && state.inProgress ? state : null;
    }

    public bool IsReadyForDonation(AllianceProjectTemplate template)
    {
        var state = GetInProgressProjectStatus(template);
        return state != null && state.cooldownEndTime <= ServerTime.Instance.GetCurrentTimeLong();
    }
}
