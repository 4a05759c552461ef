/// <summary>Translation helpers on translation ids.</summary>
public static class LangExtensions
{
    /// <summary>
    /// Passes the id and logMissing straight to Lang.HasTran.
    /// </summary>
    public static bool HasTran(this string id, bool logMissing)
    {
        return Lang.HasTran(id, logMissing);
    }

    /// <summary>
    /// Passes the id straight to Lang.TranWithoutDebug.
    /// </summary>
    public static string TranWithoutDebug(this string id)
    {
        return Lang.TranWithoutDebug(id);
    }
}
