namespace com.torvinex.wolf.config
{
    /// <summary>Whether an alliance role may act on the kingdom raid map; AllowOnRaidMap is the zero value.</summary>
    public enum AllianceRoleKingdomRaidMode
    {
        AllowOnRaidMap = 0
    }
}
