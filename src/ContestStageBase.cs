using System;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>
/// The player's view of one contest at its current stage, read from the server's ContestTO. The
/// stage class is picked from the stage's place in the template: the last stage is the post stage,
/// the one before it the stage in progress, earlier ones are waiting stages.
/// </summary>
public abstract class ContestStageBase
{
    public ContestTO To { get; private set; }
    public ContestTemplate ContestTemplate { get; private set; }
    public ContestStage StageTemplate { get; private set; }

    public string Id { get { return To != null ? To.id : null; } }
    public ContestType Type { get { return ContestTemplate != null ? ContestTemplate.type : ContestType.ContestTypeUnknown; } }

    public DateTime EndTime
    {
        get { return To != null && To.stageEndTime > 0 ? DateUtils.UnixTimeStampToDateTime(To.stageEndTime) : DateTime.MaxValue; }
    }

    public virtual void PopulateFromTO(ContestTO to, ContestTemplate template)
    {
        To = to;
        ContestTemplate = template;
        StageTemplate = template != null && to != null ? Array.Find(template.stages, s => s.id == to.stageId) : null;
    }

    /// <summary>Time left in the current stage; zero once over or when the stage has no end.</summary>
    public TimeSpan GetTimeToExpire()
    {
        if (To == null || To.stageEndTime <= 0)
        {
            return TimeSpan.Zero;
        }
        var left = EndTime - ServerTime.Instance.GetCurrentTime();
        return left > TimeSpan.Zero ? left : TimeSpan.Zero;
    }

    /// <summary>0 for waiting stages, 1 for the stage in progress, 2 for the post stage.</summary>
    public static int GetStagePhase(ContestTemplate template, string stageId)
    {
        int index = template != null ? Array.FindIndex(template.stages, s => s.id == stageId) : -1;
        if (index < 0)
        {
            return -1;
        }
        int fromEnd = template.stages.Length - 1 - index;
        return fromEnd == 0 ? 2 : (fromEnd == 1 ? 1 : 0);
    }
}
