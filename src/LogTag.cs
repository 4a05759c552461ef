/// <summary>Error codes tagging the part of the game that logged.</summary>
public static class LogTag
{
    public const int UI = 160;
}
