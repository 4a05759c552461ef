/// <summary>A war whose battle stage is running: nodes can be attacked.</summary>
public class WarStageInProgress : WarContestStage
{
}
