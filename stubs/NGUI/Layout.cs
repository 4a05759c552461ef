// Stand-in for NGUI (the UI toolkit): grids, tables and scroll views. Grids and tables place their
// (active) children in order; scroll views move their content within the panel's clip region.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out grids, tables and wrap lists by writing each child's localPosition in one pass. Scroll
/// views move by shifting their own transform while the panel's clip offset moves back by the same
/// amount. Unlike NGUI, nothing here animates: there are no springs, smoothing or momentum, so
/// every move lands at once.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
}

/// <summary>Places children in cells of cellWidth x cellHeight, maxPerLine to a line.</summary>
public class UIGrid : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Arrangement { Horizontal, Vertical, CellSnap }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    /// <summary>
    /// CellSnap gets no snapping here and is laid out like Horizontal, whereas NGUI rounds each
    /// child to its nearest cell.
    /// </summary>
    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>
    /// Ignored here, so children jump straight to their cells; NGUI springs them into place.
    /// </summary>
    public bool animateSmoothly;
    public bool hideInactive = true;
    /// <summary>
    /// Ignored here; NGUI constrains the grid to its panel after repositioning.
    /// </summary>
    public bool keepWithinPanel;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    private bool reposition;

    /// <summary>Set to reposition on the next update.</summary>
    public bool repositionNow { set { if (value) { reposition = true; enabled = true; } } }

    public static int SortByName(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); }
    public static int SortHorizontal(Transform a, Transform b) { return a.localPosition.x.CompareTo(b.localPosition.x); }
    public static int SortVertical(Transform a, Transform b) { return b.localPosition.y.CompareTo(a.localPosition.y); }

    /// <summary>The children to place, sorted as the properties say.</summary>
    public List<Transform> GetChildList()
    {
        var result = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) result.Add(t);
        }
        Comparison<Transform> sort = sorting == Sorting.Alphabetic ? SortByName
            : sorting == Sorting.Horizontal ? SortHorizontal
            : sorting == Sorting.Vertical ? SortVertical
            : sorting == Sorting.Custom ? onCustomSort : null;
        if (sort != null) NGUITools.StableSort(result, sort);
        return result;
    }

    public void AddChild(Transform t)
    {
        t.SetParent(transform, false);
        Reposition();
    }

    public virtual void Reposition()
    {
        reposition = false;
        List<Transform> children = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in children)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Vertical
                ? new Vector3(cellWidth * y, -cellHeight * x, z)
                : new Vector3(cellWidth * x, -cellHeight * y, z);
            maxX = Math.Max(maxX, x);
            maxY = Math.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float w = (arrangement == Arrangement.Vertical ? maxY : maxX) * cellWidth;
            float h = (arrangement == Arrangement.Vertical ? maxX : maxY) * cellHeight;
            float fx = Mathf.Lerp(0, w, po.x), fy = Mathf.Lerp(-h, 0, po.y);
            foreach (Transform t in children)
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
            }
        }
        onReposition?.Invoke();
    }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (reposition) Reposition();
    }
}

/// <summary>Places children in rows of columns, each cell as large as its biggest child plus padding.</summary>
public class UITable : UIWidgetContainer
{
    public delegate void OnReposition();

    public enum Direction { Down, Up }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public int columns;
    public Direction direction = Direction.Down;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public UIWidget.Pivot cellAlignment = UIWidget.Pivot.TopLeft;
    public bool hideInactive = true;
    /// <summary>
    /// Ignored here; NGUI constrains the table to its panel after repositioning.
    /// </summary>
    public bool keepWithinPanel;
    public Vector2 padding = Vector2.zero;
    public OnReposition onReposition;
    public Comparison<Transform> onCustomSort;

    private bool reposition;

    public bool repositionNow { set { if (value) { reposition = true; enabled = true; } } }

    public List<Transform> GetChildList()
    {
        var result = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeSelf) result.Add(t);
        }
        Comparison<Transform> sort = sorting == Sorting.Alphabetic ? UIGrid.SortByName
            : sorting == Sorting.Horizontal ? UIGrid.SortHorizontal
            : sorting == Sorting.Vertical ? UIGrid.SortVertical
            : sorting == Sorting.Custom ? onCustomSort : null;
        if (sort != null) NGUITools.StableSort(result, sort);
        return result;
    }

    public virtual void Reposition()
    {
        reposition = false;
        List<Transform> children = GetChildList();
        int cols = columns > 0 ? columns : Math.Max(1, children.Count);
        int rows = (children.Count + cols - 1) / cols;
        var bounds = new Bounds[children.Count];
        var colWidth = new float[cols];
        var rowHeight = new float[Math.Max(1, rows)];
        for (int i = 0; i < children.Count; i++)
        {
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(children[i], !hideInactive);
            Vector3 s = children[i].localScale;
            b.min = Vector3.Scale(b.min, s);
            b.max = Vector3.Scale(b.max, s);
            bounds[i] = b;
            colWidth[i % cols] = Math.Max(colWidth[i % cols], b.size.x);
            rowHeight[i / cols] = Math.Max(rowHeight[i / cols], b.size.y);
        }
        Vector2 align = NGUIMath.GetPivotOffset(cellAlignment);
        float totalW = 0, totalH = 0;
        foreach (float w in colWidth) totalW += w + padding.x * 2;
        foreach (float h in rowHeight) totalH += h + padding.y * 2;
        float top = 0;
        for (int r = 0, i = 0; r < rows; r++)
        {
            float left = 0;
            for (int c = 0; c < cols && i < children.Count; c++, i++)
            {
                Bounds b = bounds[i];
                float x = left + padding.x + (colWidth[c] - b.size.x) * align.x - b.min.x;
                float y = direction == Direction.Down
                    ? -(top + padding.y + (rowHeight[r] - b.size.y) * (1 - align.y)) - b.max.y
                    : top + padding.y + (rowHeight[r] - b.size.y) * align.y - b.min.y;
                children[i].localPosition = new Vector3(x, y, children[i].localPosition.z);
                left += colWidth[c] + padding.x * 2;
            }
            top += rowHeight[r] + padding.y * 2;
        }
        if (pivot != UIWidget.Pivot.TopLeft && children.Count > 0)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx = Mathf.Lerp(0, totalW, po.x);
            float fy = direction == Direction.Down ? Mathf.Lerp(-totalH, 0, po.y) : Mathf.Lerp(0, totalH, po.y);
            foreach (Transform t in children)
            {
                Vector3 p = t.localPosition;
                t.localPosition = new Vector3(p.x - fx, p.y - fy, p.z);
            }
        }
        onReposition?.Invoke();
    }

    protected virtual void Start() { Reposition(); }

    protected virtual void Update()
    {
        if (reposition) Reposition();
    }
}

/// <summary>Content that moves within a clipped panel.</summary>
public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }

    public static readonly List<UIScrollView> list = new List<UIScrollView>();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;

    public UIPanel panel => GetComponent<UIPanel>();
    public bool isDragging { get; private set; }
    public Vector3 currentMomentum { get; set; }

    /// <summary>Bounds of the content, in the scroll view's space.</summary>
    public Bounds bounds => NGUIMath.CalculateRelativeWidgetBounds(transform, transform);

    public bool canMoveHorizontally => movement == Movement.Horizontal || movement == Movement.Unrestricted;
    public bool canMoveVertically => movement == Movement.Vertical || movement == Movement.Unrestricted;

    /// <summary>
    /// Empty because the bounds are recomputed on every read here; NGUI caches them, and this call
    /// clears that cache.
    /// </summary>
    public void InvalidateBounds() { }

    /// <summary>Scrolls so that the content's start (per contentPivot) meets the view's start.</summary>
    public void ResetPosition()
    {
        Vector2 po = NGUIMath.GetPivotOffset(contentPivot);
        SetDragAmount(po.x, 1f - po.y, false);
    }

    /// <summary>Scrolls to a fraction of the content (0 = left/top, 1 = right/bottom).</summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        if (p == null) return;
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z / 2, hy = clip.w / 2;
        float left = b.min.x + hx, right = b.max.x - hx, bottom = b.min.y + hy, top = b.max.y - hy;
        if (left > right) left = right = (left + right) / 2;
        if (bottom > top) bottom = top = (bottom + top) / 2;
        float cx = canMoveHorizontally ? Mathf.Lerp(left, right, x) : clip.x;
        float cy = canMoveVertically ? Mathf.Lerp(top, bottom, y) : clip.y;
        MoveRelative(new Vector3(clip.x - cx, clip.y - cy, 0));
    }

    /// <summary>Moves the content by the offset (the panel moves and its clip offset follows back).</summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset -= new Vector2(relative.x, relative.y);
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        MoveRelative(transform.InverseTransformPoint(absolute) - transform.InverseTransformPoint(Vector3.zero));
    }

    /// <summary>Keeps the content within the view; true if it had to move.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        UIPanel p = panel;
        if (p == null) return false;
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        float hx = clip.z / 2, hy = clip.w / 2;
        float dx = 0, dy = 0;
        if (canMoveHorizontally) dx = Restrict(b.min.x, b.max.x, clip.x - hx, clip.x + hx, contentPivot, true);
        if (canMoveVertically) dy = Restrict(b.min.y, b.max.y, clip.y - hy, clip.y + hy, contentPivot, false);
        if (Mathf.Abs(dx) < 0.001f && Mathf.Abs(dy) < 0.001f) return false;
        // The instant flag is ignored, so the content always moves at once; NGUI springs it back
        // when instant is false.
        MoveRelative(new Vector3(dx, dy, 0));
        return true;
    }

    private static float Restrict(float min, float max, float viewMin, float viewMax, UIWidget.Pivot pivot, bool horizontal)
    {
        if (max - min <= viewMax - viewMin)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float f = horizontal ? po.x : po.y;
            return Mathf.Lerp(viewMin - min, viewMax - max, f);
        }
        if (min > viewMin) return viewMin - min;
        if (max < viewMax) return viewMax - max;
        return 0;
    }

    /// <summary>Drags the content by a UI-pixel delta, as a finger would.</summary>
    public void Drag(Vector2 delta)
    {
        // Unlike NGUI, which reads the current touch and keeps momentum, one call here starts,
        // moves, restricts and finishes a drag. As a result, onDragStarted, onDragFinished and
        // onStoppedMoving fire together, dragEffect has no effect, and onMomentumMove is never
        // invoked.
        if (!isDragging)
        {
            isDragging = true;
            onDragStarted?.Invoke();
        }
        MoveRelative(new Vector3(canMoveHorizontally ? delta.x : 0, canMoveVertically ? delta.y : 0, 0));
        isDragging = false;
        if (restrictWithinPanel) RestrictWithinBounds(true);
        onDragFinished?.Invoke();
        onStoppedMoving?.Invoke();
    }

    public void Scroll(float delta)
    {
        Drag(canMoveVertically ? new Vector2(0, delta * 50) : new Vector2(delta * 50, 0));
    }

    private void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    private void OnDisable() { list.Remove(this); }
}

/// <summary>Lets a widget's drags move its scroll view.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    private void Start()
    {
        if (scrollView == null) scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    private void OnDrag(Vector2 delta)
    {
        if (scrollView && enabled) scrollView.Drag(delta);
    }

    private void OnScroll(float delta)
    {
        if (scrollView && enabled) scrollView.Scroll(delta);
    }
}

/// <summary>Centres the scroll view on a child.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public EventDelegate.Callback onFinished;
    public float springStrength = 8f;

    public GameObject centeredObject { get; private set; }

    /// <summary>Centres on the active child nearest the view's centre.</summary>
    public void Recenter()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null || sv.panel == null) return;
        Vector3[] corners = sv.panel.worldCorners;
        Vector3 center = (corners[0] + corners[2]) * 0.5f;
        Transform best = null;
        float bestDist = float.MaxValue;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < bestDist) { bestDist = d; best = t; }
        }
        if (best != null) CenterOn(best);
    }

    public void CenterOn(Transform target)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null || sv.panel == null || target == null) return;
        Vector3[] corners = sv.panel.worldCorners;
        Vector3 center = (corners[0] + corners[2]) * 0.5f;
        Transform panelT = sv.panel.transform;
        Vector3 offset = panelT.InverseTransformPoint(target.position) - panelT.InverseTransformPoint(center);
        if (!sv.canMoveHorizontally) offset.x = 0;
        if (!sv.canMoveVertically) offset.y = 0;
        offset.z = 0;
        // Moves at once with springStrength unused and calls onFinished right away; NGUI animates
        // this with a spring and calls onFinished when it settles.
        sv.MoveRelative(-offset);
        centeredObject = target.gameObject;
        onCenter?.Invoke(centeredObject);
        onFinished?.Invoke();
    }
}

/// <summary>Lays out children at itemSize steps and tells the owner which data index each shows.</summary>
public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    /// <summary>
    /// Ignored here; NGUI hides children that fall outside the panel.
    /// </summary>
    public bool cullContent = true;
    public int minIndex;
    public int maxIndex;
    public OnInitializeItem onInitializeItem;

    private readonly List<Transform> children = new List<Transform>();

    /// <summary>
    /// Keeps hierarchy order here; NGUI sorts the children by position along the scroll axis.
    /// </summary>
    public void SortBasedOnScrollMovement() { Collect(false); }
    public void SortAlphabetically() { Collect(true); }

    private void Collect(bool byName)
    {
        children.Clear();
        for (int i = 0; i < transform.childCount; i++) children.Add(transform.GetChild(i));
        if (byName) NGUITools.StableSort(children, UIGrid.SortByName);
        ResetChildPositions();
    }

    private bool Horizontal
    {
        get
        {
            UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
            return sv == null || sv.movement != UIScrollView.Movement.Vertical;
        }
    }

    private void ResetChildPositions()
    {
        bool horizontal = Horizontal;
        for (int i = 0; i < children.Count; i++)
        {
            Transform t = children[i];
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0, 0) : new Vector3(0, -i * itemSize, 0);
            UpdateItem(t, i);
        }
    }

    /// <summary>Tells the owner the real index each child shows from where it sits.</summary>
    public void WrapContent()
    {
        // Only reports indices here; NGUI first moves children that have scrolled out of view to
        // the far end of the list.
        for (int i = 0; i < children.Count; i++) UpdateItem(children[i], i);
    }

    private void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem == null) return;
        bool horizontal = Horizontal;
        int realIndex = horizontal ? Mathf.RoundToInt(item.localPosition.x / itemSize) : -Mathf.RoundToInt(item.localPosition.y / itemSize);
        if (minIndex == maxIndex || (realIndex >= minIndex && realIndex <= maxIndex))
        {
            onInitializeItem(item.gameObject, index, realIndex);
        }
    }

    private void Start() { SortBasedOnScrollMovement(); }
}
