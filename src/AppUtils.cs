using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>App-wide helpers: long-lived singleton objects, safe destroys and store links.</summary>
public static class AppUtils
{
    /// <summary>
    /// Finds the component on the named root object, making the object (kept across scene loads)
    /// and the component when missing.
    /// </summary>
    public static T GetOrCreateStaticGameObject<T>(string name) where T : Component
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            go = new GameObject(name);
        }
        if (go.transform.parent == null)
        {
            Object.DontDestroyOnLoad(go);
        }
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// Destroys the component's whole object at once, so a singleton made again in the same frame
    /// (GetOrCreateStaticGameObject) gets a new object; null or already destroyed is fine.
    /// </summary>
    public static void Destroy(Component component)
    {
        if (component)
        {
            Object.DestroyImmediate(component.gameObject);
        }
    }

    /// <summary>The entry at index from the main list, else from the fallback list, else null.</summary>
    public static T GetFromMainOrFallback<T>(IList<T> main, IList<T> fallback, int index) where T : class
    {
        if (main != null && index >= 0 && index < main.Count && main[index] != null)
        {
            return main[index];
        }
        if (fallback != null && index >= 0 && index < fallback.Count)
        {
            return fallback[index];
        }
        return null;
    }

    private static string RateGameURL
    {
        get
        {
            Globals globals = Config.Shared != null ? Config.Shared.globals : null;
            return globals != null ? ConfigUtils.Resolve(globals.rateGameLink, (string)null) : null;
        }
    }

    public static bool HasRateGameURL()
    {
        return !string.IsNullOrEmpty(RateGameURL);
    }

    public static void GoToRateGameURL()
    {
        string url = RateGameURL;
        if (!string.IsNullOrEmpty(url))
        {
            Application.OpenURL(url);
        }
    }
}
