/// <summary>Error codes for session and login problems.</summary>
public static class Log
{
    public const int PlayerNotLoggedIn = 150;
}
