using com.torvinex.wolf.config;

/// <summary>The player's progress on one campaign node: started, completed, and what was raided there.</summary>
public class PlayerCampaignNode
{
    public readonly PlayerCampaignGroup Group;
    public readonly CampaignNode NodeTemplate;
    public bool Started;
    public bool Completed;
    public StoredResources Raided = new StoredResources();

    public PlayerCampaignNode(PlayerCampaignGroup group, CampaignNode template)
    {
        Group = group;
        NodeTemplate = template;
    }

    /// <summary>Playable once every earlier node of the group is completed.</summary>
    public bool CanPlay()
    {
        foreach (var node in Group.Nodes)
        {
            if (node == this) return true;
            if (!node.Completed) return false;
        }
        return false;
    }

    /// <summary>Starts this node's battle.</summary>
    public void Play()
    {
        comms.StartCampaignCommand.StartCoroutine(this);
    }
}
