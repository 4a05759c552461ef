using com.torvinex.wolf.config;

/// <summary>Resource helpers for config entries.</summary>
public static class ResourceExt
{
    /// <summary>What buying the bundle costs, null when it has no cost.</summary>
    public static Resource GetSpendResource(this ResourceBundle bundle)
    {
        return bundle != null ? bundle.cost : null;
    }
}
