namespace com.torvinex.rpc.userservice
{
    /// <summary>The identity an account is signed in with.</summary>
    public enum LoginBy
    {
        UNKNOWN = 0,
        ANDROID = 1,
        CINTA = 2,
        GOOGLE_PLAY = 3,
        FACEBOOK = 4,
        GAME_CENTER = 5,
        USERNAME = 6
    }
}
