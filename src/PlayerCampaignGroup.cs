using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>The player's progress on a campaign group, one entry per node in map order.</summary>
public class PlayerCampaignGroup
{
    public readonly CampaignGroup GroupTemplate;
    public readonly List<PlayerCampaignNode> Nodes = new List<PlayerCampaignNode>();

    public PlayerCampaignGroup(CampaignGroup template)
    {
        GroupTemplate = template;
        foreach (var node in template.campaignNodes)
        {
            Nodes.Add(new PlayerCampaignNode(this, node));
        }
    }

    public PlayerCampaignNode FindNode(string nodeId)
    {
        return Nodes.Find(n => n.NodeTemplate.id == nodeId);
    }

    public int GetCompletedCount()
    {
        return Nodes.FindAll(n => n.Completed).Count;
    }

    /// <summary>The first node not yet completed, in map order; null once every node is done.</summary>
    public PlayerCampaignNode GetCurrentNode()
    {
        return Nodes.Find(n => !n.Completed);
    }
}
