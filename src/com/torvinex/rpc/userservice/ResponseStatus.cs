namespace com.torvinex.rpc.userservice
{
    /// <summary>Outcome of a user-service request.</summary>
    public enum ResponseStatus
    {
        OK = 0,
        ERROR = 1,
        NOT_FOUND = 2,
        INVALID_TICKET = 3
    }
}
