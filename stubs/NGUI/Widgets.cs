// Stand-in for NGUI (the UI toolkit): plain replacement that draws nothing. Widgets keep the text,
// sprite, colour, alpha, size, depth and pivot set on them; anchors and bounds follow their rects.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>Base of widgets and panels: alpha, anchors and the root.</summary>
public abstract class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
        [NonSerialized] public UIRect rect;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = Mathf.FloorToInt(absolute + 0.5f);
        }

        public void Set(Transform target, float relative, float absolute)
        {
            this.target = target;
            Set(relative, absolute);
        }
    }

    public enum AnchorUpdate { OnEnable, OnUpdate, OnStart }

    public AnchorPoint leftAnchor = new AnchorPoint(0);
    public AnchorPoint rightAnchor = new AnchorPoint(1);
    public AnchorPoint bottomAnchor = new AnchorPoint(0);
    public AnchorPoint topAnchor = new AnchorPoint(1);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;

    public abstract float alpha { get; set; }

    /// <summary>Alpha multiplied by the alpha of the panels above.</summary>
    public virtual float finalAlpha
    {
        get
        {
            UIPanel parent = transform.parent != null ? NGUITools.FindInParents<UIPanel>(transform.parent.gameObject) : null;
            return alpha * (parent != null ? parent.finalAlpha : 1f);
        }
    }

    public Transform cachedTransform => transform;
    public GameObject cachedGameObject => gameObject;
    public UIRoot root => NGUITools.FindInParents<UIRoot>(gameObject);
    public bool isAnchored => leftAnchor.target || rightAnchor.target || topAnchor.target || bottomAnchor.target;

    /// <summary>World corners: bottom-left, top-left, top-right, bottom-right.</summary>
    public abstract Vector3[] worldCorners { get; }
    public abstract Vector3[] localCorners { get; }

    public void SetAnchor(GameObject go) { SetAnchor(go != null ? go.transform : null); }

    public void SetAnchor(Transform t)
    {
        leftAnchor.Set(t, 0, 0);
        rightAnchor.Set(t, 1, 0);
        bottomAnchor.Set(t, 0, 0);
        topAnchor.Set(t, 1, 0);
        UpdateAnchors();
    }

    /// <summary>Moves the edges to the anchored targets' edges (target rect lerped by relative, plus absolute).</summary>
    public void UpdateAnchors()
    {
        if (!isAnchored)
        {
            return;
        }
        Transform parent = transform.parent;
        float l = Edge(leftAnchor, 0, parent), r = Edge(rightAnchor, 0, parent);
        float b = Edge(bottomAnchor, 1, parent), t = Edge(topAnchor, 1, parent);
        Vector3[] own = localCorners;
        Vector3 pos = transform.localPosition;
        if (!leftAnchor.target) l = pos.x + own[0].x;
        if (!rightAnchor.target) r = pos.x + own[2].x;
        if (!bottomAnchor.target) b = pos.y + own[0].y;
        if (!topAnchor.target) t = pos.y + own[2].y;
        SetRectInParent(l, b, r - l, t - b);
    }

    private float Edge(AnchorPoint a, int axis, Transform parent)
    {
        if (!a.target)
        {
            return 0;
        }
        Vector3[] corners = TargetCorners(a.target);
        Vector3 lo = corners[0], hi = corners[2];
        if (parent != null)
        {
            lo = parent.InverseTransformPoint(lo);
            hi = parent.InverseTransformPoint(hi);
        }
        float from = axis == 0 ? lo.x : lo.y, to = axis == 0 ? hi.x : hi.y;
        return Mathf.Lerp(from, to, a.relative) + a.absolute;
    }

    private static Vector3[] TargetCorners(Transform target)
    {
        UIRect rect = target.GetComponent<UIRect>();
        if (rect != null)
        {
            return rect.worldCorners;
        }
        Vector2 size = UIPanel.ScreenViewSize(target.gameObject);
        return new[]
        {
            target.TransformPoint(-size.x / 2, -size.y / 2, 0), target.TransformPoint(-size.x / 2, size.y / 2, 0),
            target.TransformPoint(size.x / 2, size.y / 2, 0), target.TransformPoint(size.x / 2, -size.y / 2, 0),
        };
    }

    /// <summary>Places the rect at (x, y) bottom-left with the size, in the parent's space.</summary>
    protected virtual void SetRectInParent(float x, float y, float width, float height) { }

    public virtual void Invalidate(bool includeChildren) { }

    protected virtual void OnInit() { }
    protected virtual void OnStart() { }
    protected virtual void OnUpdate() { }

    /// <summary>
    /// This stub calls OnInit from Awake, once; NGUI's UIRect calls OnInit from Start and again on
    /// each later OnEnable. A label here therefore lays out its text before Start runs, and does
    /// not do it again when re-enabled.
    /// </summary>
    protected virtual void Awake() { OnInit(); }
    protected void Start()
    {
        OnStart();
        if (updateAnchors != AnchorUpdate.OnUpdate) UpdateAnchors();
    }

    public void Update()
    {
        if (updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
        OnUpdate();
    }
}

/// <summary>A rectangle of UI: colour, size, depth and pivot.</summary>
public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;

    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public bool isVisible => enabled && gameObject.activeInHierarchy && finalAlpha > 0.001f;

    public int width { get { return mWidth; } set { mWidth = Math.Max(value, minWidth); ResizeCollider(); } }
    public int height { get { return mHeight; } set { mHeight = Math.Max(value, minHeight); ResizeCollider(); } }
    public virtual int minWidth => 2;
    public virtual int minHeight => 2;
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector2 localSize => new Vector2(mWidth, mHeight);
    public UIPanel panel => NGUITools.FindInParents<UIPanel>(gameObject);

    /// <summary>Changing the pivot keeps the widget where it is on screen, as NGUI does.</summary>
    public Pivot pivot
    {
        get { return mPivot; }
        set
        {
            if (mPivot == value) return;
            Vector3 before = worldCorners[0];
            mPivot = value;
            Vector3 after = worldCorners[0];
            Vector3 pos = transform.position;
            pos.x += before.x - after.x;
            pos.y += before.y - after.y;
            float z = transform.localPosition.z;
            transform.position = pos;
            pos = transform.localPosition;
            transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), z);
        }
    }

    public Pivot rawPivot { get { return mPivot; } set { mPivot = value; } }

    /// <summary>Pivot as a fraction of the size: x from the left, y from the bottom.</summary>
    public Vector2 pivotOffset => NGUIMath.GetPivotOffset(mPivot);

    /// <summary>
    /// The base widget's mainTexture here is always null and its setter discards the value, even
    /// when a material is set; NGUI's UIWidget reads mainTexture from the material and throws when
    /// it is assigned.
    /// </summary>
    public virtual Texture mainTexture { get { return null; } set { } }
    public virtual Material material { get; set; }

    public override Vector3[] localCorners
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * mWidth, y0 = -po.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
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

    public Bounds CalculateBounds() { return CalculateBounds(null); }

    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector3[] c = relativeParent == null ? localCorners : worldCorners;
        var b = new Bounds(relativeParent == null ? c[0] : relativeParent.InverseTransformPoint(c[0]), Vector3.zero);
        for (int i = 1; i < 4; i++) b.Encapsulate(relativeParent == null ? c[i] : relativeParent.InverseTransformPoint(c[i]));
        return b;
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), Mathf.Round(pos.z));
    }

    public virtual void MarkAsChanged() { }

    /// <summary>Keeps a BoxCollider on the widget matching its rect, when asked to.</summary>
    public void ResizeCollider()
    {
        if (!autoResizeBoxCollider) return;
        var box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector3[] c = localCorners;
        box.center = (c[0] + c[2]) * 0.5f;
        box.size = new Vector3(mWidth, mHeight, 0);
    }

    protected override void SetRectInParent(float x, float y, float w, float h)
    {
        Vector2 po = pivotOffset;
        float z = transform.localPosition.z;
        transform.localPosition = new Vector3(Mathf.Round(x + po.x * w), Mathf.Round(y + po.y * h), z);
        width = Mathf.RoundToInt(w);
        height = Mathf.RoundToInt(h);
    }
}

/// <summary>Sprite base: fill settings.</summary>
public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;
    [SerializeField] protected Flip mFlip = Flip.Nothing;

    public virtual Type type { get { return mType; } set { mType = value; } }
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
    public Flip flip { get { return mFlip; } set { mFlip = value; } }
}

/// <summary>Sprite data of an atlas: its rect in the atlas texture.</summary>
[Serializable]
public class UISpriteData
{
    public string name = "Sprite";
    public int x, y, width, height;
    public int borderLeft, borderRight, borderTop, borderBottom;
    public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

/// <summary>A texture atlas: the sprites by name and the material they share.</summary>
public class UIAtlas : MonoBehaviour
{
    [SerializeField] private Material material;
    [SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();
    public float pixelSize = 1f;

    public Material spriteMaterial { get { return material; } set { material = value; } }
    public Texture texture => material != null ? material.mainTexture : null;
    public List<UISpriteData> spriteList { get { return mSprites; } set { mSprites = value ?? new List<UISpriteData>(); } }

    public UISpriteData GetSprite(string name)
    {
        return string.IsNullOrEmpty(name) ? null : mSprites.Find(s => s.name == name);
    }

    public List<string> GetListOfSprites() { return mSprites.ConvertAll(s => s.name); }
}

/// <summary>A bitmap font: its size and the atlas or material it draws from; a reference font hands on to its replacement.</summary>
public class UIFont : MonoBehaviour
{
    [SerializeField] private Material mMat;
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private int mSize = 16;
    [SerializeField] private UIFont mReplacement;

    /// <summary>
    /// material, atlas and defaultSize read this font's own fields even when replacement is set;
    /// NGUI's UIFont hands these reads on to the replacement font.
    /// </summary>
    public Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : mMat; } set { mMat = value; } }
    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public int defaultSize { get { return mSize; } set { mSize = value; } }
    /// <summary>The font the labels of this (reference) font draw with instead of it; null for none.</summary>
    public UIFont replacement { get { return mReplacement; } set { mReplacement = value != this ? value : null; } }
}

public class UISprite : UIBasicSprite
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
    public bool isValid => GetAtlasSprite() != null;
    public override Material material { get { return mAtlas != null ? mAtlas.spriteMaterial : null; } set { } }
    public override Texture mainTexture { get { return material != null ? material.mainTexture : null; } set { } }

    public UISpriteData GetAtlasSprite() { return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null; }

    /// <summary>Sizes the widget to the sprite's pixels (simple and filled sprites).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && (type == Type.Simple || type == Type.Filled))
        {
            // The atlas pixelSize is not applied to these sizes here, while NGUI's UISprite
            // multiplies the sprite's padded size by its atlas's pixelSize.
            width = sp.width + sp.paddingLeft + sp.paddingRight;
            height = sp.height + sp.paddingTop + sp.paddingBottom;
        }
    }
}

/// <summary>A widget drawing a Unity 2D sprite.</summary>
public class UI2DSprite : UIBasicSprite
{
    [SerializeField] private Sprite mSprite;

    public Sprite sprite2D { get { return mSprite; } set { mSprite = value; } }
    public override Texture mainTexture { get { return mSprite != null ? mSprite.texture : null; } set { } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mSprite != null)
        {
            width = Mathf.RoundToInt(mSprite.rect.width);
            height = Mathf.RoundToInt(mSprite.rect.height);
        }
    }
}

/// <summary>A widget drawing a whole texture.</summary>
public class UITexture : UIBasicSprite
{
    [SerializeField] private Texture mTexture;
    [SerializeField] private Material mMat;
    [SerializeField] private Shader mShader;
    [SerializeField] private Rect mRect = new Rect(0, 0, 1, 1);

    public override Texture mainTexture { get { return mTexture != null ? mTexture : mMat != null ? mMat.mainTexture : null; } set { mTexture = value; } }
    public override Material material { get { return mMat; } set { mMat = value; } }
    public Shader shader { get { return mShader; } set { mShader = value; } }
    public Rect uvRect { get { return mRect; } set { mRect = value; } }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture tex = mainTexture;
        if (tex != null)
        {
            width = tex.width;
            height = tex.height;
        }
    }
}

/// <summary>A text widget. Layout uses a plain monospace measure (0.5 em wide characters, 1 em lines).</summary>
public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Effect { None, Shadow, Outline, Outline8 }

    [SerializeField] private string mText = "";
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private UIFont mFont;
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private int mMaxLineCount;
    [SerializeField] private bool mEncoding = true;
    [SerializeField] private int mSpacingY;

    /// <summary>Set when the text is shown as given, not looked up for localisation.</summary>
    public bool localisationExempt;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;

    private string processed = "";
    private Vector2 printed;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? "";
            ProcessText();
        }
    }

    public int fontSize { get { return mFontSize; } set { mFontSize = Math.Max(1, value); ProcessText(); } }
    public UIFont bitmapFont { get { return mFont; } set { mFont = value; } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; ProcessText(); } }
    public int maxLineCount { get { return mMaxLineCount; } set { mMaxLineCount = value; ProcessText(); } }
    public bool supportEncoding { get { return mEncoding; } set { mEncoding = value; } }
    public bool multiLine { get { return mMaxLineCount != 1; } set { mMaxLineCount = value ? 0 : 1; } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; } }

    /// <summary>The text as laid out: wrapped to the width, markup kept.</summary>
    public string processedText => processed;
    public Vector2 printedSize => printed;

    private float CharWidth => mFontSize * 0.5f;
    private float LineHeight => mFontSize + mSpacingY;

    private static readonly Regex Markup = new Regex(@"\G\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisu]|/?sub|/?sup|/?url(?:=[^\]]*)?|c|/c)\]");

    /// <summary>Indices in s of the characters shown (BBCode markup skipped when encoding is on).</summary>
    private List<int> Visible(string s)
    {
        var shown = new List<int>();
        for (int i = 0; i < s.Length; i++)
        {
            Match m = mEncoding && s[i] == '[' ? Markup.Match(s, i) : null;
            if (m != null && m.Success) i += m.Length - 1;
            else shown.Add(i);
        }
        return shown;
    }

    /// <summary>Wraps the text and, for the resizing overflows, resizes the widget to it.</summary>
    public void ProcessText()
    {
        // ShrinkContent only wraps the text in this stub and never changes the font size; NGUI
        // shrinks the printed font size until the text fits the widget.
        int perLine = mOverflow != Overflow.ResizeFreely ? Math.Max(1, (int)(mWidth / CharWidth)) : int.MaxValue;
        var lines = new List<string>();
        int longest = 0;
        foreach (string para in mText.Split('\n'))
        {
            List<int> shown = Visible(para);
            int from = 0, first = 0;
            while (shown.Count - first > perLine)
            {
                int cut = shown[first + perLine];
                int space = para.LastIndexOf(' ', cut, cut - from + 1);
                if (space > from) cut = space;
                lines.Add(para.Substring(from, cut - from).TrimEnd());
                longest = Math.Max(longest, Math.Min(perLine, shown.FindIndex(first, i => i >= cut) - first));
                for (from = cut; from < para.Length && para[from] == ' '; from++) { }
                first = shown.FindIndex(first, i => i >= from);
                if (first < 0) first = shown.Count;
            }
            lines.Add(para.Substring(from));
            longest = Math.Max(longest, shown.Count - first);
        }
        // ClampContent here drops only the lines past maxLineCount; NGUI's ClampContent also cuts
        // any text that runs past the widget's height.
        if (mMaxLineCount > 0 && lines.Count > mMaxLineCount && mOverflow == Overflow.ClampContent)
        {
            lines.RemoveRange(mMaxLineCount, lines.Count - mMaxLineCount);
        }
        processed = string.Join("\n", lines);
        printed = new Vector2(longest * CharWidth, lines.Count * LineHeight - mSpacingY);
        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = Math.Max(minWidth, Mathf.CeilToInt(printed.x));
            mHeight = Math.Max(minHeight, Mathf.CeilToInt(printed.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Math.Max(minHeight, Mathf.CeilToInt(printed.y));
        }
        ResizeCollider();
    }

    /// <summary>Index into the processed text of the character at the world position, or -1.</summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos)
    {
        Vector3 local = transform.InverseTransformPoint(worldPos);
        Vector3 tl = localCorners[1];
        int line = (int)Math.Floor((tl.y - local.y) / LineHeight), column = (int)Math.Floor((local.x - tl.x) / CharWidth);
        string[] lines = processed.Split('\n');
        if (line < 0 || line >= lines.Length || column < 0) return -1;
        int index = 0;
        for (int i = 0; i < line; i++) index += lines[i].Length + 1;
        List<int> shown = Visible(lines[line]);
        return column < shown.Count ? index + shown[column] : -1;
    }

    /// <summary>The [url=...] link under the world position, or null.</summary>
    public string GetUrlAtPosition(Vector3 worldPos)
    {
        int index = GetCharacterIndexAtPosition(worldPos);
        if (index < 0) return null;
        foreach (Match m in Regex.Matches(processed, @"\[url=([^\]]*)\](.*?)\[/url\]", RegexOptions.Singleline))
        {
            if (index >= m.Index && index < m.Index + m.Length) return m.Groups[1].Value;
        }
        return null;
    }

    protected override void OnInit() { ProcessText(); }
}
