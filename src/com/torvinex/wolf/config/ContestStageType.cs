namespace com.torvinex.wolf.config
{
    /// <summary>Kind of contest stage; ContestStageUnknown is the zero value.</summary>
    public enum ContestStageType
    {
        ContestStageUnknown = 0
    }
}
