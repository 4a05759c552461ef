using UnityEngine;

/// <summary>Null-safe helpers for showing, hiding and destroying scene objects.</summary>
public static class GameObjectUtils
{
    /// <summary>The object a GameObject or component stands for, or null.</summary>
    private static GameObject ToGameObject(Object obj)
    {
        if (!obj)
        {
            return null;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            return go;
        }
        Component component = obj as Component;
        return component != null ? component.gameObject : null;
    }

    /// <summary>Activates or deactivates the object (or the component's object) when it exists.</summary>
    public static void SetActiveIfExists(this Object obj, bool active)
    {
        GameObject go = ToGameObject(obj);
        if (go != null && go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }

    public static void SetAllActive(bool active, params Object[] objects)
    {
        if (objects == null)
        {
            return;
        }
        foreach (Object obj in objects)
        {
            SetActiveIfExists(obj, active);
        }
    }

    /// <summary>Destroys a scene object or a loaded asset (texture, material), null being fine.</summary>
    public static void Destroy(Object obj)
    {
        if (obj)
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>Destroys every child of the object, keeping the object itself.</summary>
    public static void DestroyChildren(Object parent)
    {
        GameObject go = ToGameObject(parent);
        if (go == null)
        {
            return;
        }
        Transform t = go.transform;
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Transform child = t.GetChild(i);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }
}
