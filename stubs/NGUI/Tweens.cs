// Stand-in for NGUI (the UI toolkit): tweens. A tween moves its value from 'from' to 'to' as frames
// pass (Update advances by Time.deltaTime), then runs its onFinished delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public bool ignoreTimeScale = true;
    public float delay;
    public float duration = 1f;
    public bool steeperCurves;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    private bool mStarted;
    private float startTime;
    private float factor;
    /// <summary>
    /// The speed starts at a fixed 1000 per second and changes only through Play, Toggle or Begin,
    /// so a tween placed on an object and left to start on its own finishes within about a frame
    /// whatever its duration; NGUI's UITweener works this speed out from duration (1 / duration)
    /// whenever it is read.
    /// </summary>
    private float amountPerDelta = 1000f;

    /// <summary>How far along the tween is, 0..1.</summary>
    public float tweenFactor { get { return factor; } set { factor = Mathf.Clamp01(value); } }

    public AnimationOrTween.Direction direction => amountPerDelta < 0f ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;

    private float Step => duration > 0f ? 1f / duration : 1000f;

    protected virtual void Start() { Update(); }

    protected void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!mStarted)
        {
            mStarted = true;
            startTime = time + delay;
            delta = 0;
        }
        if (time < startTime) return;
        factor += amountPerDelta * delta;
        if (style == Style.Loop)
        {
            if (factor > 1f) factor -= Mathf.Floor(factor);
        }
        else if (style == Style.PingPong)
        {
            if (factor > 1f)
            {
                factor = 1f - (factor - Mathf.Floor(factor));
                amountPerDelta = -amountPerDelta;
            }
            else if (factor < 0f)
            {
                factor = -factor;
                factor -= Mathf.Floor(factor);
                amountPerDelta = -amountPerDelta;
            }
        }
        if (style == Style.Once && (duration == 0f || factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            Finish();
        }
        else
        {
            Sample(factor, false);
        }
    }

    private void Finish()
    {
        if (current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
        finally
        {
            current = null;
        }
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }
    public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

    /// <summary>Applies the eased value for the factor.</summary>
    public void Sample(float f, bool isFinished)
    {
        float val = Mathf.Clamp01(f);
        switch (method)
        {
            case Method.EaseIn:
                val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
                if (steeperCurves) val *= val;
                break;
            case Method.EaseOut:
                val = Mathf.Sin(0.5f * Mathf.PI * val);
                if (steeperCurves) val = 1f - (1f - val) * (1f - val);
                break;
            // steeperCurves has no effect on EaseInOut in this stub, while NGUI's UITweener
            // sharpens the EaseInOut curve as well when steeperCurves is set.
            case Method.EaseInOut:
                val = val - Mathf.Sin(val * 2f * Mathf.PI) / (2f * Mathf.PI);
                break;
            case Method.BounceIn:
                val = 1f - Bounce(1f - val);
                break;
            case Method.BounceOut:
                val = Bounce(val);
                break;
        }
        OnUpdate(val, isFinished);
    }

    private static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    public void Play() { Play(true); }
    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void Play(bool forward)
    {
        amountPerDelta = Mathf.Abs(Step) * (forward ? 1f : -1f);
        enabled = true;
        Update();
    }

    public void Toggle()
    {
        amountPerDelta = factor > 0f ? -Mathf.Abs(amountPerDelta) : Mathf.Abs(Step);
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        factor = amountPerDelta < 0f ? 1f : 0f;
        Sample(factor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public virtual void SetStartToCurrentValue() { }
    public virtual void SetEndToCurrentValue() { }

    /// <summary>Gets or adds the tween on the object and starts it from the beginning over the duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp != null && comp.tweenGroup != 0)
        {
            comp = null;
            foreach (T t in go.GetComponents<T>())
            {
                if (t.tweenGroup == 0) { comp = t; break; }
            }
        }
        if (comp == null) comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.factor = 0f;
        comp.amountPerDelta = Mathf.Abs(comp.Step);
        comp.style = Style.Once;
        comp.method = Method.Linear;
        comp.delay = 0f;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }

    /// <summary>A tween begun with no duration jumps to its end at once.</summary>
    protected void FinishIfInstant()
    {
        if (duration <= 0f)
        {
            Sample(1f, true);
            enabled = false;
        }
    }
}

/// <summary>Fades the alpha of the widget or panel on the object (or the first below it).</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    private UIRect rect;

    private UIRect Rect
    {
        get
        {
            if (rect == null) rect = GetComponent<UIRect>() ?? GetComponentInChildren<UIRect>();
            return rect;
        }
    }

    public float value
    {
        get { return Rect != null ? Rect.alpha : 1f; }
        set { if (Rect != null) Rect.alpha = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.value;
        comp.to = alpha;
        comp.FinishIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

/// <summary>Scales the object's transform.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    public bool updateTable;

    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
        if (updateTable)
        {
            UITable table = NGUITools.FindInParents<UITable>(gameObject);
            if (table != null) table.repositionNow = true;
        }
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.value;
        comp.to = scale;
        comp.FinishIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

/// <summary>Moves the object's transform (local position, or world with worldSpace).</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    public bool worldSpace;

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace) transform.position = value;
            else transform.localPosition = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) { return Begin(go, duration, pos, false); }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}

/// <summary>Tints the widget on the object.</summary>
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    private UIWidget widget;

    public Color value
    {
        get
        {
            if (widget == null) widget = GetComponent<UIWidget>();
            return widget != null ? widget.color : Color.white;
        }
        set
        {
            if (widget == null) widget = GetComponent<UIWidget>();
            if (widget != null) widget.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.value;
        comp.to = color;
        comp.FinishIfInstant();
        return comp;
    }

    public override void SetStartToCurrentValue() { from = value; }
    public override void SetEndToCurrentValue() { to = value; }
}
