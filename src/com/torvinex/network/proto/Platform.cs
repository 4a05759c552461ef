namespace com.torvinex.network.proto
{
    /// <summary>The client platform named in each message header.</summary>
    public enum Platform
    {
        Unknown = 0,
        Android = 1,
        Android_Enterprise = 2,
        IOS = 3,
        Editor = 4
    }
}
