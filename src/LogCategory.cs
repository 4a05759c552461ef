/// <summary>Error codes for logging categories.</summary>
public static class LogCategory
{
    public const int IO = 130;
}
