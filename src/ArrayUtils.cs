using System;
using System.Collections.Generic;

/// <summary>Helpers for the plain arrays the transfer objects use, replaced in place through ref.</summary>
public static class ArrayUtils
{
    public static void AddToArray<T>(ref T[] array, T item)
    {
        int n = array != null ? array.Length : 0;
        Array.Resize(ref array, n + 1);
        array[n] = item;
    }

    public static void AddToArray<T>(ref T[] array, IEnumerable<T> items)
    {
        if (items == null)
        {
            return;
        }
        var list = new List<T>();
        if (array != null)
        {
            list.AddRange(array);
        }
        list.AddRange(items);
        array = list.ToArray();
    }

    /// <summary>Removes the first occurrence of item; returns false when it was not there.</summary>
    public static bool RemoveFromArray<T>(ref T[] array, T item)
    {
        int index = array != null ? Array.IndexOf(array, item) : -1;
        if (index < 0)
        {
            return false;
        }
        var result = new T[array.Length - 1];
        Array.Copy(array, 0, result, 0, index);
        Array.Copy(array, index + 1, result, index, array.Length - index - 1);
        array = result;
        return true;
    }

    public static void ClearArray<T>(ref T[] array)
    {
        array = new T[0];
    }
}
