// Stand-in for NGUI (the UI toolkit): panels and the UI root. Nothing is drawn; panels keep their
// alpha, depth and clip region, the root its scaling.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

/// <summary>A group of widgets with a shared alpha, depth and optional clip region.</summary>
public class UIPanel : UIRect
{
    public static readonly List<UIPanel> list = new List<UIPanel>();

    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private int mSortingOrder;
    [SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] private Vector4 mClipRange = new Vector4(0, 0, 300, 200);
    [SerializeField] private Vector2 mClipSoftness = new Vector2(4, 4);
    [SerializeField] private Vector2 mClipOffset;

    public bool widgetsAreStatic;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
    public int depth { get { return mDepth; } set { mDepth = value; list.Sort((a, b) => a.mDepth.CompareTo(b.mDepth)); } }
    public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public bool hasClipping => mClipping == UIDrawCall.Clipping.SoftClip || mClipping == UIDrawCall.Clipping.TextureMask;
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    /// <summary>The clip region (centre x, y and size) in the panel's space: the clip range, or the screen.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            return mClipping != UIDrawCall.Clipping.None
                ? new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y)
                : new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    public float width => GetViewSize().x;
    public float height => GetViewSize().y;

    public override Vector3[] localCorners
    {
        get
        {
            Vector4 c = finalClipRegion;
            float x0 = c.x - c.z / 2, y0 = c.y - c.w / 2, x1 = x0 + c.z, y1 = y0 + c.w;
            return new[] { new Vector3(x0, y0), new Vector3(x0, y1), new Vector3(x1, y1), new Vector3(x1, y0) };
        }
    }

    public override Vector3[] worldCorners
    {
        get
        {
            Vector3[] c = localCorners;
            for (int i = 0; i < 4; i++) c[i] = transform.TransformPoint(c[i]);
            return c;
        }
    }

    /// <summary>The clip size when clipping, else the screen size in UI pixels.</summary>
    public Vector2 GetViewSize()
    {
        return mClipping != UIDrawCall.Clipping.None ? new Vector2(mClipRange.z, mClipRange.w) : ScreenViewSize(gameObject);
    }

    internal static Vector2 ScreenViewSize(GameObject go)
    {
        UIRoot root = go != null ? NGUITools.FindInParents<UIRoot>(go) : null;
        float adjust = root != null ? root.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adjust, Screen.height * adjust);
    }

    /// <summary>True if the widget's rect overlaps the clip region (always true without clipping).</summary>
    public bool IsVisible(UIWidget w)
    {
        if (!hasClipping || w == null) return w != null && w.isVisible;
        Vector3[] own = worldCorners, theirs = w.worldCorners;
        var a = new Bounds(own[0], Vector3.zero);
        a.Encapsulate(own[2]);
        var b = new Bounds(theirs[0], Vector3.zero);
        b.Encapsulate(theirs[2]);
        a.size = new Vector3(a.size.x, a.size.y, 1);
        b.size = new Vector3(b.size.x, b.size.y, 1);
        return w.isVisible && a.Intersects(b);
    }

    public new void Refresh() { }

    protected override void SetRectInParent(float x, float y, float w, float h)
    {
        if (mClipping == UIDrawCall.Clipping.None) return;
        Vector3 local = transform.localPosition;
        mClipRange = new Vector4(x + w / 2 - local.x - mClipOffset.x, y + h / 2 - local.y - mClipOffset.y, w, h);
    }

    private void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    private void OnDisable() { list.Remove(this); }
}

/// <summary>The root of a UI: scales the UI so that its height is activeHeight UI pixels.</summary>
public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static readonly List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool shrinkPortraitUI;

    public int activeHeight => scalingStyle == Scaling.Flexible ? Mathf.Clamp(Screen.height, minimumHeight, maximumHeight) : manualHeight;

    /// <summary>UI pixels per screen pixel.</summary>
    public float pixelSizeAdjustment => Screen.height > 0 ? (float)activeHeight / Screen.height : 1f;

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = go != null ? NGUITools.FindInParents<UIRoot>(go) : null;
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    public static void Broadcast(string funcName, object param = null)
    {
        foreach (UIRoot root in list.ToArray())
        {
            if (root) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>Scales the root so activeHeight UI pixels span two world units, as NGUI's root does.</summary>
    private void Update()
    {
        float size = 2f / activeHeight;
        if (transform.localScale.x != size) transform.localScale = new Vector3(size, size, size);
    }

    private void OnEnable() { if (!list.Contains(this)) list.Add(this); Update(); }
    private void OnDisable() { list.Remove(this); }
}
