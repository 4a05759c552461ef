namespace com.torvinex.wolf.liveconfig
{
    /// <summary>Publishing state of a live config entry: only Live entries show to everyone, Staging ones to debug players.</summary>
    public enum LiveStatus
    {
        Draft, Staging, Live, Retired
    }
}
