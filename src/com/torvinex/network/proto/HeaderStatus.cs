namespace com.torvinex.network.proto
{
    /// <summary>The gateway's verdict on a message, carried in the response header.</summary>
    public enum HeaderStatus
    {
        OK = 0,
        ERROR = 1,
        TIMEOUT = 2,
        UNKNOWN_SERVICE = 3,
        VERSION_MISMATCH = 4,
        DISCONNECTED = 5
    }
}
