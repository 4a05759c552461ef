/// <summary>Names of the asset bundles.</summary>
public static class BundleID
{
    public const string CORE = Constants.ASSET_BUNDLE_CORE;
}
