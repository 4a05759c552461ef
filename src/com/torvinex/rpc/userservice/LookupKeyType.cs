namespace com.torvinex.rpc.userservice
{
    /// <summary>What the key of a login request names.</summary>
    public enum LookupKeyType
    {
        Cinta = 0,
        Username = 1,
        GooglePlay = 2,
        Facebook = 3,
        GameCenter = 4
    }
}
