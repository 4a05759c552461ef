namespace com.torvinex.wolf.commands
{
    /// <summary>How an Authenticator.DoAuth attempt ended.</summary>
    public enum AuthResponseStatus
    {
        Ok = 0,
        Failed = 1,
        Timeout = 2
    }
}
