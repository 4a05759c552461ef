/// <summary>Error codes for logged events.</summary>
public static class LogEvent
{
    public const int LoaderFailure = 140;
}
