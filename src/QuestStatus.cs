using com.torvinex.wolf.config;

/// <summary>A quest's standing for the player: whether it shows, its progress and whether it was collected.</summary>
public class QuestStatus
{
    public readonly QuestTemplate Template;
    public readonly bool Visible;
    public readonly bool Completed;
    /// <summary>Progress from 0 to 1; 1 means the rewards can be collected.</summary>
    public readonly float Progress;

    public QuestStatus(QuestTemplate template, bool visible, bool completed, float progress)
    {
        Template = template;
        Visible = visible;
        Completed = completed;
        Progress = progress < 0f ? 0f : (progress > 1f ? 1f : progress);
    }

    public bool CanCollect
    {
        get { return Visible && !Completed && Progress >= 1f; }
    }

    public int GetPercentageProgress()
    {
        return (int)(Progress * 100f);
    }
}
