// Stand-in for NGUI (the UI toolkit): NGUITools and NGUIMath, the helpers the game calls, working on
// the engine stand-in's objects.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Helpers that create, activate, find, order and measure UI objects by calling the engine's
/// GameObject and Transform methods directly. Pivots are given as fractions of size, and bounds are
/// built from widget corners.
/// </summary>
public static class NGUITools
{
    /// <summary>A new empty child of the parent, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent) { return AddChild(parent, true); }

    /// <summary>
    /// The undo flag is ignored; NGUI uses it only for the editor's undo.
    /// </summary>
    public static GameObject AddChild(GameObject parent, bool undo)
    {
        var go = new GameObject();
        Attach(parent, go);
        return go;
    }

    /// <summary>An instance of the prefab under the parent (zero position, no rotation, unit scale, parent's layer).</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = (GameObject)Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    /// <summary>A new child named after the component type, carrying that component.</summary>
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = AddChild(parent);
        go.name = typeof(T).Name;
        return go.AddComponent<T>();
    }

    private static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.SetParent(parent.transform, false);
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static T AddWidget<T>(GameObject go, int depth = int.MaxValue) where T : UIWidget
    {
        int d = depth == int.MaxValue ? CalculateNextDepth(go) : depth;
        T w = AddChild<T>(go);
        w.depth = d;
        return w;
    }

    public static T AddMissingComponent<T>(this GameObject go) where T : Component
    {
        T comp = go.GetComponent<T>();
        return comp != null ? comp : go.AddComponent<T>();
    }

    public static T AddMissingComponent<T>(this Component comp) where T : Component { return comp.gameObject.AddMissingComponent<T>(); }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        go.SetActive(state);
    }

    public static void SetActiveSelf(GameObject go, bool state) { if (go != null && go.activeSelf != state) go.SetActive(state); }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) t.GetChild(i).gameObject.SetActive(state);
    }

    public static bool GetActive(GameObject go) { return go && go.activeInHierarchy; }
    public static bool GetActive(Behaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : go.GetComponentInParent<T>();
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        return trans == null ? null : trans.gameObject.GetComponentInParent<T>();
    }

    public static GameObject GetRoot(GameObject go) { return go == null ? null : go.transform.root.gameObject; }

    /// <summary>The path of the object from its root, "Root/Child/Object".</summary>
    public static string GetHierarchy(GameObject obj)
    {
        if (obj == null) return "";
        string path = obj.name;
        for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    /// <summary>One more than the highest widget depth in the object's UI.</summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Math.Max(depth, w.depth);
        return depth + 1;
    }

    /// <summary>Brings the object's widgets (or panels) above all others in its root.</summary>
    public static void BringForward(GameObject go) { AdjustDepth(go, 1000); }
    public static void PushBack(GameObject go) { AdjustDepth(go, -1000); }

    public static void AdjustDepth(GameObject go, int adjustment)
    {
        if (go == null) return;
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        if (panels.Length > 0)
        {
            foreach (UIPanel p in panels) p.depth += adjustment;
            return;
        }
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.depth += adjustment;
    }

    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
    }

    /// <summary>
    /// Empty here; NGUI notifies every UIRect under the object that its parent changed.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go) { }

    /// <summary>The UI camera (or any camera) that draws the layer.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (UICamera c in UICamera.list)
        {
            if (c.cachedCamera != null && (c.cachedCamera.cullingMask & mask) != 0) return c.cachedCamera;
        }
        foreach (Camera c in Camera.allCameras)
        {
            if ((c.cullingMask & mask) != 0) return c;
        }
        return null;
    }

    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is GameObject go) go.transform.SetParent(null, false);
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

    /// <summary>
    /// Breaks ties by original position, so items with equal keys keep their list order: two
    /// children both named "A" stay as they were. NGUI itself sorts with List.Sort, which may swap
    /// them.
    /// </summary>
    internal static void StableSort<T>(List<T> items, Comparison<T> compare)
    {
        var indexed = new List<(T item, int index)>();
        for (int i = 0; i < items.Count; i++) indexed.Add((items[i], i));
        indexed.Sort((a, b) => { int c = compare(a.item, b.item); return c != 0 ? c : a.index.CompareTo(b.index); });
        for (int i = 0; i < items.Count; i++) items[i] = indexed[i].item;
    }
}

public static class NGUIMath
{
    /// <summary>Pivot as a fraction of the size: x from the left, y from the bottom.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        var v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans, false); }
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive) { return CalculateRelativeWidgetBounds(trans, trans, considerInactive); }
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

    /// <summary>Bounds of the content's widgets in relativeTo's space; zero-sized at the origin when there are none.</summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
    {
        if (content == null || relativeTo == null) return new Bounds(Vector3.zero, Vector3.zero);
        bool any = false;
        var b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                Vector3 p = relativeTo.InverseTransformPoint(corner);
                if (!any) { b = new Bounds(p, Vector3.zero); any = true; }
                else b.Encapsulate(p);
            }
        }
        return b;
    }

    /// <summary>Bounds of the widgets in world space.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        bool any = false;
        var b = new Bounds(trans != null ? trans.position : Vector3.zero, Vector3.zero);
        if (trans == null) return b;
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            foreach (Vector3 corner in w.worldCorners)
            {
                if (!any) { b = new Bounds(corner, Vector3.zero); any = true; }
                else b.Encapsulate(corner);
            }
        }
        return b;
    }

    public static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }
    public static int ClampIndex(int val, int max) { return val < 0 ? 0 : val < max ? val : max - 1; }
    public static int RepeatIndex(int val, int max) { if (max < 1) return 0; while (val < 0) val += max; while (val >= max) val -= max; return val; }
}
