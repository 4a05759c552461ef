/// <summary>Error codes by area, passed to Logger.Error and ErrorIncident.</summary>
public static class ErrorCategory
{
    public const int Commands = 110;
    public const int Resources = 111;
}
