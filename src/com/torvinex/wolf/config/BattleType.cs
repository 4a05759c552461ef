namespace com.torvinex.wolf.config
{
    /// <summary>Kind of battle; BTUnknown is the zero value. Names are also parsed from deep links.</summary>
    public enum BattleType
    {
        BTUnknown = 0,
        BTPvP,
        BTCampaign,
        BTDailyCampaign,
        BTGuardian,
        BTWar
    }
}
