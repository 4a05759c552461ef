/// <summary>The app's version string.</summary>
public static class WolfVersion
{
    public const string FULL_VERSION = AppConfig.APP_VERSION;
}
