namespace com.torvinex.wolf.liveconfig
{
    /// <summary>The battle win that makes a points event drop its resource.</summary>
    public enum ResourceDropCondition
    {
        DropCondNone, DropCondPVPWin, DropCondArenaWin, DropCondWarWin, DropCondDailyCampaignWin, DropCondCampaignWin
    }
}
