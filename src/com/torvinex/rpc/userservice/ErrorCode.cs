namespace com.torvinex.rpc.userservice
{
    /// <summary>Error incident codes raised by the user-service paths.</summary>
    public static class ErrorCode
    {
        public const int LoginFailed = 40;
        public const int RecoverLoginFailed = 41;
        public const int ValidateGP = 42;
        public const int ValidateGC = 43;
    }
}
