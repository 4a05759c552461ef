// Stand-in for NGUI (the UI toolkit): input and events. There is no touch screen: the host calls
// UICamera.Click/Press/Drag (and UIInput.Type) to act on objects, and the handlers get the NGUI
// messages (OnPress, OnClick, ...) and delegates as a real touch would give them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>A callback kept in a list: a delegate, or a method named on a target.</summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public bool oneShot;
    private Callback callback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { Set(call); }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public bool isValid => callback != null || (target != null && !string.IsNullOrEmpty(methodName));

    public void Set(Callback call)
    {
        callback = call;
        target = call?.Target as MonoBehaviour;
        methodName = call?.Method.Name;
    }

    public void Set(MonoBehaviour target, string methodName)
    {
        callback = null;
        this.target = target;
        this.methodName = methodName;
    }

    public bool Execute()
    {
        if (callback != null)
        {
            if (callback.Target is UnityEngine.Object o && !o) return false;
            callback();
            return true;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return false;
        // Only a parameterless method is looked up, so a named target method that takes parameters
        // gives false here; NGUI's EventDelegate also binds methods with parameters.
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null) return false;
        m.Invoke(target, null);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray())
        {
            if (del == null) continue;
            del.Execute();
            if (del.oneShot) list.Remove(del);
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        return list != null && list.Exists(d => d != null && d.isValid);
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        list.Clear();
        var del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null) return;
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        EventDelegate existing = list.Find(d => d != null && d.callback == callback);
        if (existing != null) return existing;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null || list.Contains(ev)) return;
        ev.oneShot = oneShot;
        list.Add(ev);
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        return list != null && list.RemoveAll(d => d != null && d.callback == callback) > 0;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list != null && list.Remove(ev); }
}

/// <summary>The touch (or mouse) being handled.</summary>
public class MouseOrTouch
{
    public Vector2 pos;
    public Vector2 lastPos;
    public Vector2 delta;
    public Vector2 totalDelta;
    public GameObject current;
    public GameObject pressed;
    public GameObject dragged;
    public int clickCount;
    public bool dragStarted;
}

/// <summary>Sends NGUI messages to the objects acted on. Click(go) is the stand-in's entry for a tap.</summary>
public class UICamera : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public static readonly List<UICamera> list = new List<UICamera>();

    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static UICamera current;
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static GameObject selectedObject;
    public static GameObject fallThrough;
    public static GameObject genericEventHandler;
    public static Vector2 lastTouchPosition;
    public static Vector3 lastWorldPosition;
    public static RaycastHit lastHit;

    /// <summary>What the last Raycast hit (the stand-in engine has no physics).</summary>
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }
    public static bool isDragging;
    public static VoidDelegate onClick;
    public static BoolDelegate onPress;

    public int eventReceiverMask = -1;
    public float rangeDistance = -1f;
    public bool useMouse = true, useTouch = true, useKeyboard = true, useController = true;

    public Camera cachedCamera => GetComponent<Camera>();

    /// <summary>The camera of the first UI camera.</summary>
    public static Camera mainCamera
    {
        get
        {
            foreach (UICamera c in list)
            {
                if (c && c.cachedCamera != null) return c.cachedCamera;
            }
            return null;
        }
    }

    /// <summary>Sends the message to the object (if active) and to the generic handler.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        if (genericEventHandler && genericEventHandler != go)
        {
            genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    private static MouseOrTouch Begin(GameObject go)
    {
        var touch = new MouseOrTouch { current = go, pressed = go };
        Camera cam = go != null ? NGUITools.FindCameraForLayer(go.layer) : null;
        UIWidget w = go != null ? go.GetComponent<UIWidget>() : null;
        if (go != null)
        {
            lastWorldPosition = w != null ? (w.worldCorners[0] + w.worldCorners[2]) * 0.5f : go.transform.position;
            if (cam != null) touch.pos = cam.WorldToScreenPoint(lastWorldPosition);
        }
        touch.lastPos = touch.pos;
        lastTouchPosition = touch.pos;
        currentTouch = touch;
        currentTouchID = -1;
        currentCamera = cam;
        return touch;
    }

    private static void End()
    {
        currentTouch = null;
        currentTouchID = -100;
    }

    /// <summary>Presses or releases the object, as a finger going down or up on it.</summary>
    public static void Press(GameObject go, bool pressed)
    {
        bool nested = currentTouch != null;
        if (!nested) Begin(go);
        if (pressed) hoveredObject = go;
        Notify(go, "OnPress", pressed);
        onPress?.Invoke(go, pressed);
        if (!nested) End();
    }

    /// <summary>A tap on the object: OnPress(true), OnPress(false), then OnClick (listeners, buttons and scripts).</summary>
    public static void Click(GameObject go)
    {
        MouseOrTouch touch = Begin(go);
        hoveredObject = go;
        Notify(go, "OnHover", true);
        Press(go, true);
        Press(go, false);
        touch.clickCount = 1;
        Notify(go, "OnClick", null);
        onClick?.Invoke(go);
        if (go && selectedObject != go)
        {
            Notify(selectedObject, "OnSelect", false);
            selectedObject = go;
            Notify(go, "OnSelect", true);
        }
        End();
    }

    /// <summary>Drags on the object by the screen delta: OnDragStart, OnDrag, OnDragEnd.</summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        MouseOrTouch touch = Begin(go);
        Press(go, true);
        isDragging = true;
        touch.dragged = go;
        touch.dragStarted = true;
        touch.delta = touch.totalDelta = delta;
        Notify(go, "OnDragStart", null);
        Notify(go, "OnDrag", delta);
        // A single OnDrag is sent and no OnDrop follows, whereas NGUI sends OnDrop to the object
        // under the release point when a drag ends.
        Notify(go, "OnDragEnd", null);
        isDragging = false;
        Press(go, false);
        End();
    }

    /// <summary>Finds the topmost (highest widget depth) active collider under the screen position.</summary>
    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera cam in list)
        {
            Camera c = cam != null ? cam.cachedCamera : null;
            if (c == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
            Vector3 vp = c.ScreenToViewportPoint(inPos);
            if (vp.x < 0 || vp.x > 1 || vp.y < 0 || vp.y > 1) continue;
            Ray ray = c.ScreenPointToRay(inPos);
            float range = cam.rangeDistance > 0 ? cam.rangeDistance : c.farClipPlane - c.nearClipPlane;
            int mask = c.cullingMask & cam.eventReceiverMask, bestDepth = int.MinValue;
            bool found = false;
            // Each collider is tested by its bounds box through Intersect rather than by its real
            // shape, and the highest widget depth wins; NGUI's UICamera casts through the physics
            // engine instead.
            foreach (Collider col in Object.FindObjectsOfType<Collider>())
            {
                GameObject go = col.gameObject;
                if (!col.enabled || (mask & (1 << go.layer)) == 0 || !Intersect(ray, col.bounds, range, out float dist)) continue;
                UIWidget w = go.GetComponent<UIWidget>();
                int depth = w != null ? w.depth : NGUITools.CalculateNextDepth(go) - 1;
                if (!found || depth > bestDepth)
                {
                    found = true;
                    bestDepth = depth;
                    lastHit = new RaycastHit { collider = col, point = ray.origin + ray.direction * dist, distance = dist };
                }
            }
            if (found)
            {
                hoveredObject = lastHit.collider.gameObject;
                lastWorldPosition = lastHit.point;
                currentCamera = c;
                return true;
            }
        }
        return false;
    }

    /// <summary>Ray against an axis-aligned box (flat boxes included), within range.</summary>
    private static bool Intersect(Ray ray, Bounds b, float range, out float dist)
    {
        float tMin = 0, tMax = range;
        for (int i = 0; i < 3; i++)
        {
            float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
            if (Math.Abs(d) < 1e-9f)
            {
                if (o < lo || o > hi) { dist = 0; return false; }
                continue;
            }
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
        }
        dist = tMin;
        return tMin <= tMax;
    }

    private void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    private void OnDisable() { list.Remove(this); }
}

/// <summary>Delegates for the NGUI messages an object gets.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    public object parameter;
    public VoidDelegate onSubmit, onClick, onDoubleClick, onDragStart, onDragEnd;
    public BoolDelegate onHover, onPress, onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;
    public KeyCodeDelegate onKey;

    public static UIEventListener Get(GameObject go) { return go.AddMissingComponent<UIEventListener>(); }

    private void OnSubmit() { onSubmit?.Invoke(gameObject); }
    private void OnClick() { onClick?.Invoke(gameObject); }
    private void OnDoubleClick() { onDoubleClick?.Invoke(gameObject); }
    private void OnHover(bool isOver) { onHover?.Invoke(gameObject, isOver); }
    private void OnPress(bool isPressed) { onPress?.Invoke(gameObject, isPressed); }
    private void OnSelect(bool selected) { onSelect?.Invoke(gameObject, selected); }
    private void OnScroll(float delta) { onScroll?.Invoke(gameObject, delta); }
    private void OnDragStart() { onDragStart?.Invoke(gameObject); }
    private void OnDrag(Vector2 delta) { onDrag?.Invoke(gameObject, delta); }
    private void OnDragEnd() { onDragEnd?.Invoke(gameObject); }
    private void OnDrop(GameObject go) { onDrop?.Invoke(gameObject, go); }
    private void OnKey(KeyCode key) { onKey?.Invoke(gameObject, key); }
}

/// <summary>Tints a target widget by state (normal, hover, pressed, disabled).</summary>
public class UIButtonColor : UIWidgetContainer
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    private Color mDefaultColor;
    private bool mInitDone;
    protected State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }

    public Color defaultColor
    {
        get { Init(); return mDefaultColor; }
        set { Init(); mDefaultColor = value; }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected UIWidget TargetWidget
    {
        get
        {
            GameObject t = tweenTarget != null ? tweenTarget : gameObject;
            return t.GetComponent<UIWidget>();
        }
    }

    private void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget w = TargetWidget;
        mDefaultColor = w != null ? w.color : Color.white;
    }

    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
        UIWidget w = TargetWidget;
        if (w == null) return;
        // The colour is set at once, so duration and instant have no effect here; NGUI's
        // UIButtonColor tweens to the colour over duration unless instant is true.
        w.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
    }

    public void ResetDefaultColor() { Init(); mDefaultColor = TargetWidget != null ? TargetWidget.color : Color.white; }

    protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }
    protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
}

/// <summary>A button: runs its onClick delegates when clicked while enabled, and swaps sprites by state.</summary>
public class UIButton : UIButtonColor
{
    public static UIButton current;

    public string normalSprite, hoverSprite, pressedSprite, disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>Enabled with an enabled collider (or none).</summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        var sprite = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
        if (sprite == null) return;
        if (string.IsNullOrEmpty(normalSprite)) normalSprite = sprite.spriteName;
        string name = state == State.Hover ? hoverSprite : state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : normalSprite;
        sprite.spriteName = string.IsNullOrEmpty(name) ? normalSprite : name;
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

/// <summary>A checkbox; toggles in a group (group != 0) exclude each other.</summary>
public class UIToggle : UIWidgetContainer
{
    public static readonly List<UIToggle> list = new List<UIToggle>();
    public static UIToggle current;

    public int group;
    public UIWidget activeSprite;
    public bool startsActive;
    public bool optionCanBeNone;
    public bool instantTween;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] private bool mIsActive;
    private bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone || !mIsActive) Set(value);
        }
    }

    public bool isChecked { get { return value; } set { this.value = value; } }

    public static UIToggle GetActiveToggle(int group)
    {
        return list.Find(t => t != null && t.group == group && t.mIsActive);
    }

    public void Set(bool state)
    {
        if (!mStarted)
        {
            startsActive = state;
            return;
        }
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle t in list.ToArray())
            {
                if (t != this && t.group == group) t.Set(false);
            }
        }
        mIsActive = state;
        // The check sprite's alpha is set at once, so instantTween has no effect; NGUI's toggle
        // tweens the alpha unless instantTween is set.
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    private void Start()
    {
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    private void OnClick()
    {
        if (enabled) value = !value;
    }

    private void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    private void OnDisable() { list.Remove(this); }
}

/// <summary>A bar showing a 0..1 value in its foreground widget.</summary>
public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

    public static UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    /// <summary>
    /// The thumb is never moved in this stub, while NGUI's bar places it at the current value.
    /// </summary>
    public Transform thumb;
    public FillDirection fillDirection = FillDirection.LeftToRight;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;
    private int fullSize = -1;

    public float value
    {
        get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            ForceUpdate();
            if (current != null) return;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    public float alpha
    {
        get { return foregroundWidget != null ? foregroundWidget.alpha : 1f; }
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
        }
    }

    /// <summary>Filled sprites get the fill amount; other foregrounds are sized to the value.</summary>
    public void ForceUpdate()
    {
        if (foregroundWidget == null) return;
        if (foregroundWidget is UIBasicSprite s && s.type == UIBasicSprite.Type.Filled)
        {
            s.fillAmount = value;
            return;
        }
        bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
        if (fullSize < 0)
        {
            fullSize = backgroundWidget != null ? (horizontal ? backgroundWidget.width : backgroundWidget.height) : (horizontal ? foregroundWidget.width : foregroundWidget.height);
        }
        // Only the width or height is set, so a right-to-left or top-to-bottom bar sizes the same
        // as its opposite direction; NGUI's bar instead trims the widget's draw region from the
        // chosen side.
        int size = Mathf.RoundToInt(fullSize * value);
        if (horizontal) foregroundWidget.width = size;
        else foregroundWidget.height = size;
    }

    protected virtual void Start() { ForceUpdate(); }
}

public class UISlider : UIProgressBar
{
    /// <summary>Sets the value from a world position along the background, as dragging the thumb would.</summary>
    public void SetFromWorldPosition(Vector3 worldPos)
    {
        UIWidget bg = backgroundWidget != null ? backgroundWidget : foregroundWidget;
        if (bg == null) return;
        Vector3[] c = bg.worldCorners;
        bool horizontal = fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft;
        float f = horizontal ? Mathf.InverseLerp(c[0].x, c[2].x, worldPos.x) : Mathf.InverseLerp(c[0].y, c[2].y, worldPos.y);
        value = fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.TopToBottom ? 1f - f : f;
    }

    /// <summary>A press on the slider moves its value to the touched point, as NGUI's slider does.</summary>
    private void OnPress(bool pressed)
    {
        if (pressed && enabled) SetFromWorldPosition(UICamera.lastWorldPosition);
    }
}

/// <summary>A text field. Type(text) is the stand-in's entry for typing: it sets the value and fires onChange.</summary>
public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }
    public enum KeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public Validation validation = Validation.None;
    public int characterLimit;
    /// <summary>
    /// savedAs is never read in this stub; NGUI's input stores its value in PlayerPrefs under that
    /// key.
    /// </summary>
    public string savedAs;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";
    [SerializeField] private string mDefaultText = "";

    public string defaultText
    {
        get { return mDefaultText; }
        set { mDefaultText = value ?? ""; UpdateLabel(); }
    }

    public string value
    {
        get { return mValue; }
        set
        {
            string v = Validate(value ?? "");
            if (mValue == v) return;
            mValue = v;
            UpdateLabel();
            if (current != null) return;
            current = this;
            try { EventDelegate.Execute(onChange); }
            finally { current = null; }
        }
    }

    [Obsolete("Use UIInput.value instead")]
    public string text { get { return value; } set { this.value = value; } }

    public bool isSelected
    {
        get { return selection == this; }
        set { selection = value ? this : selection == this ? null : selection; }
    }

    private string Validate(string v)
    {
        if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
        // Each validation only strips characters, so a minus sign or point may stay anywhere and
        // repeat, and Name leaves the text unchanged, whereas NGUI's validator also checks where
        // they go and capitalizes names.
        if (validation == Validation.Integer) v = System.Text.RegularExpressions.Regex.Replace(v, "[^0-9-]", "");
        else if (validation == Validation.Float) v = System.Text.RegularExpressions.Regex.Replace(v, "[^0-9.-]", "");
        else if (validation == Validation.Alphanumeric) v = System.Text.RegularExpressions.Regex.Replace(v, "[^A-Za-z0-9]", "");
        else if (validation == Validation.Username) v = System.Text.RegularExpressions.Regex.Replace(v.ToLowerInvariant(), "[^a-z0-9_]", "");
        return v;
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }

    /// <summary>Types the text into the field (replacing what was there), as the keyboard would.</summary>
    public void Type(string typed)
    {
        isSelected = true;
        value = typed;
    }

    /// <summary>Presses return: fires onSubmit (and OnSubmit on the object).</summary>
    public void Submit()
    {
        if (current != null) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = null; }
        SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
    }

    private void Start()
    {
        if (label == null) label = GetComponentInChildren<UILabel>();
        if (label != null && string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
        UpdateLabel();
    }

    private void OnSelect(bool selected) { isSelected = selected; }
}

/// <summary>Plays the tweens of a target (and its children) on a trigger, e.g. a click.</summary>
public class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup;
    public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public bool resetOnPlay;
    public bool includeChildren;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private int running;

    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        // Toggle is played forward here; NGUI's UIPlayTween plays each tween in the direction
        // opposite to its last play.
        if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        running = 0;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (!tw.gameObject.activeSelf) tw.gameObject.SetActive(true);
            running++;
            if (resetOnPlay) tw.ResetToBeginning();
            tw.AddOnFinished(new EventDelegate(OnTweenFinished) { oneShot = true });
            tw.Play(forward);
        }
    }

    private void OnTweenFinished()
    {
        if (--running > 0 || current != null) return;
        current = this;
        try { EventDelegate.Execute(onFinished); }
        finally { current = null; }
    }

    private void OnClick() { if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true); }

    private void OnPress(bool isPressed)
    {
        if (!enabled) return;
        // Only the OnClick, OnPress and OnPressTrue triggers start tweens in this stub; hover,
        // select, activate, double-click and OnPressFalse triggers never play, unlike NGUI.
        if (trigger == AnimationOrTween.Trigger.OnPress || trigger == AnimationOrTween.Trigger.OnPressTrue && isPressed) Play(isPressed);
    }
}

namespace AnimationOrTween
{
    public enum Trigger { OnClick, OnHover, OnPress, OnHoverTrue, OnHoverFalse, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse, OnDoubleClick, OnSelect }
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}
