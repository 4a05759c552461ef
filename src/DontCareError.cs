/// <summary>Error codes for failures the game recovers from on its own.</summary>
public static class DontCareError
{
    public const int ERROR_BUNDLE_LOADING_FAILED = 180;
}
