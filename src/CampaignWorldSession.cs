/// <summary>
/// Session of a campaign battle; the campaign setup pays and saves through the director's stages.
/// </summary>
public class CampaignWorldSession : BattleWorldSession
{
}
