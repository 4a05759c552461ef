namespace com.torvinex.rpc.userservice
{
    /// <summary>The kind of a user-service request and of its response.</summary>
    public enum ReqRepType
    {
        Unknown = 0,
        Login = 1,
        RecoverLogin = 2,
        ValidateAuthToken = 3,
        GetClidesByFacebookId = 4
    }
}
