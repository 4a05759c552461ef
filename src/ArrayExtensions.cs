using System.Collections.Generic;

/// <summary>Lookups into config tables indexed by level.</summary>
public static class ArrayExtensions
{
    /// <summary>The entry at index, clamped into the list (past the end gives the last entry); default when empty.</summary>
    public static T ElementAtClamped<T>(this IList<T> list, int index)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[index < 0 ? 0 : (index >= list.Count ? list.Count - 1 : index)];
    }
}
