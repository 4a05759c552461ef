/*
 * Keeps the set of completed campaign node ids from the player data and builds per-group progress
 * objects from it only when asked. Each new group marks its nodes from that set. Saving folds node
 * completions back into the set before writing it out, so the set and the cached groups must stay
 * in step between loads.
 */
using System.Collections.Generic;
using ClientSimulation;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>The player's campaign progress: completed node ids, grouped per campaign group on demand.</summary>
public class UserCampaign : PlayerComponent
{
    private readonly Dictionary<string, PlayerCampaignGroup> groups = new Dictionary<string, PlayerCampaignGroup>();
    private readonly HashSet<string> completed = new HashSet<string>();

    /// <summary>
    /// Groups are cached by template id, so each template is built once per load. With create false
    /// and no completed node in the template, it returns null and caches nothing.
    /// </summary>
    public PlayerCampaignGroup FindGroup(CampaignGroup template, bool create = true)
    {
        if (template == null) return null;
        PlayerCampaignGroup group;
        // Without create, a group is still found when the saved progress has any of its nodes completed.
        if (!groups.TryGetValue(template.id, out group) && (create || System.Array.Exists(template.campaignNodes, n => completed.Contains(n.id))))
        {
            groups[template.id] = group = new PlayerCampaignGroup(template);
            // Completion is copied in only here; later changes live on the node objects until
            // PopulateToTO reads them.
            foreach (var node in group.Nodes) node.Completed = completed.Contains(node.NodeTemplate.id);
        }
        return group;
    }

    public PlayerCampaignGroup FindGroup(string groupId, bool create)
    {
        return FindGroup(Config.Shared.GetCampaignGroupById(groupId), create);
    }

    public override void PopulateFromTO(PlayerTO to)
    {
        completed.Clear();
        // Dropping the cached groups on load stops them from carrying state built from the old
        // set.
        groups.Clear();
        if (to.completedCampaignNodes != null) completed.UnionWith(to.completedCampaignNodes);
    }

    public override void PopulateToTO(PlayerTO to)
    {
        // This only adds ids: a node that is no longer marked completed does not remove its id
        // from the set.
        foreach (var group in groups.Values)
            foreach (var node in group.Nodes)
                if (node.Completed) completed.Add(node.NodeTemplate.id);
        to.completedCampaignNodes = new List<string>(completed).ToArray();
    }
}
