namespace com.torvinex.wolf.config
{
    /// <summary>Kind of campaign map node; UnknownCampaignNodeType is the zero value.</summary>
    public enum CampaignNodeType
    {
        UnknownCampaignNodeType = 0
    }
}
