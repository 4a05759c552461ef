/*
 * Adds visual and sound feedback to a ButtonSymbol on the same object. It gives a slight scale-up
 * while pressed, an overlay sprite that fades in on press and out on release, a half-transparent
 * black overlay while disabled, a blinking mode, and a click sound chosen by InternalSound. Awake
 * subscribes to the button's press and enable events, and the overlay is created lazily when first
 * needed. The overlay, its last fade tween and the blinking flag are shared state that the press,
 * enable, blink and enable/disable paths all check.
 */
using UnityEngine;

using com.torvinex.wolf.config;
using Bounds = UnityEngine.Bounds;

public class WolfButton : ActionHighlightUi, Symbolic
{
    private static readonly Color DisabledOverlayColor = new Color(0f, 0f, 0f, 0.5f);
    private static readonly Color EnabledOverlayColor = new Color(1f, 1f, 1f, 0f);

    public const string DEFAULT_SOUND = "button_select";
    public const string CONFIRM_SOUND = "button_confirm";
    public const string CANCEL_SOUND = "button_cancel";
    public const string BATTLE_SOUND = "button_battle";

    const float TargetScale = 1.05f;
    const float ScaleTime = 0.2f;

    const float OverlayAlpha = 0.5f;
    const int OverlayDepth = 200;

    public bool InternalOverlay = true;
    public bool InternalScale = true;
    public bool InternalDisabledStateOverlay = true;
    public WolfButtonSound InternalSound = WolfButtonSound.Normal;

    public UIWidget Background;

    private TweenAlpha overlayTween;
    private Vector3 initialScale = new Vector3();
    private UISprite overlay;
    private bool blinking = false;
    
    // caches the overlay alpha when disabled, since the overlay is hidden meanwhile.
    private float? overlayAlphaOnDisable = null;
    
    protected override void Awake() {
        base.Awake();
        var ButtonSymbol = GetComponent<ButtonSymbol>();
        if (ButtonSymbol) {
            // set press function by event
            ButtonSymbol.OnPress += HandleOnPress;
            ButtonSymbol.OnClick += HandleOnClick;
            ButtonSymbol.EnableChanged += HandleEnableChanged;

            // background image
            if (!Background) {
                // Falls back in order to a widget on this object, then one on the button's
                // internal collider, then the button's sprite. The overlay is parented to and
                // sized from whichever is found.
                Background = GetComponent<UIWidget>();
                if (!Background && ButtonSymbol.InternalCollider) {
                    Background = ButtonSymbol.InternalCollider.GetComponent<UIWidget>();
                }
                if (!Background) {
                    Background = ButtonSymbol.Sprite;
                }

            }

            // Applies the disabled look at once for a button that starts disabled or is forced to
            // look disabled.
            if (!ButtonSymbol.Enabled || ButtonSymbol.ForceLookDisabled()) {
                HandleEnableChanged(ButtonSymbol, false);
            }
        }
    }

    protected override void Start() {
       // Guarded by started because HandleOnPress may call Start early. initialScale is captured
       // only once, so later scale tweens always return to the original size.
       if (!started) {
			base.Start();
            initialScale = transform.localScale;
        }
    }

    void HandleOnClick (ButtonSymbol obj) {
        
    }

    // button pressed
    private void HandleOnPress (ButtonSymbol btn, bool pressed) {
        if (enabled) {
            if (!started) {
                Start();
            }

            // scale
            if (InternalScale) {
                // Example: an initial scale of 1 tweens to 1.05 on press and back to 1 on release,
                // each over 0.2 seconds.
                TweenScale tween = TweenScale.Begin(gameObject, ScaleTime, (pressed) ? initialScale * TargetScale: initialScale);
                tween.method = UITweener.Method.EaseInOut;
            }

				
            // button fade
            if (Background && !blinking) {
                if (pressed) {
                    TryCreateOverlay();
                    if (overlay) {
                        var tween = TweenAlpha.Begin(overlay.gameObject, ScaleTime, OverlayAlpha);
                        tween.method = UITweener.Method.EaseOut;
                        tween.style = UITweener.Style.Once;
                    }
                } else if (overlay && !btn.ForceLookDisabled()) {
                    FadeOverlayOut();
                }
            }
        }
    }

    public void OnButtonClicked()
    {
        if (InternalSound != WolfButtonSound.None) {
            string eventName = null;
            switch (InternalSound) {
                case WolfButtonSound.Normal:
                    eventName = DEFAULT_SOUND;
                    break;
                case WolfButtonSound.Confirm:
                    eventName = CONFIRM_SOUND;
                    break;
                case WolfButtonSound.Cancel:
                    eventName = CANCEL_SOUND;
                    break;
                case WolfButtonSound.Battle:
                    eventName = BATTLE_SOUND;
                    break;
            }

            if (eventName != null) {
                Sound.PostEvent(eventName, null);
            }
        }
    }

    // button enable state changed
    private void HandleEnableChanged(ButtonSymbol btn, bool enabled_)
    {
        if (InternalDisabledStateOverlay) {
            if (enabled_) {
                if (overlay) {
                    // Enabling sets the overlay fully transparent directly, without a fade.
                    overlay.color = EnabledOverlayColor;
                }
            } else {
                TryCreateOverlay();
                if (overlay) {
                    if (overlayTween != null) {
                        // A running fade-out is stopped first so it cannot lower the disabled
                        // overlay's alpha afterwards.
                        overlayTween.enabled = false;
                    }

                    overlay.color = DisabledOverlayColor;
                }
            }
        }
    }
    
    private void TryCreateOverlay() {
        // Creates the overlay at most once. It requires overlays to be enabled, an overlay sprite
        // to be configured, a background to exist, and a session with a profile; otherwise overlay
        // stays null and callers skip their overlay work.
        if (InternalOverlay && !overlay && Config.Shared.uiConfig.overlaySprite != null && Background && Session.Exists && (Session.Instance.Profile != null)) {
            overlay = NGUITools.AddChild<UISprite>(Background.gameObject);
			if (overlay) {
                // place on the center
                Bounds bound = Background.CalculateBounds();
                overlay.transform.localPosition = bound.center;
                overlay.width = Background.width;
                overlay.height = Background.height;
                // Drawn at depth 200 and starts invisible until a tween or the disabled colour
                // raises its alpha.
                overlay.depth = OverlayDepth;
                overlay.alpha = 0;
			    ResourceLoader.Instance.LoadInto(overlay, Config.Shared.uiConfig.overlaySprite, true);
			}
        }
    }
    
    public void StartBlinking(float time = 1f) {
        TryCreateOverlay();
        if (overlay) {
            blinking = true;
            var tween = TweenAlpha.Begin(overlay.gameObject, time, OverlayAlpha);
            tween.method = UITweener.Method.EaseInOut;
            // PingPong keeps the alpha cycling between its starting value and 0.5 until
            // StopBlinking fades it out.
            tween.style = UITweener.Style.PingPong;
        }
    }
    
    public void StopBlinking() {
        if (overlay) {
            blinking = false;
            FadeOverlayOut();
        }
    }

    private void FadeOverlayOut() {
        // The tween is kept so HandleEnableChanged and OnDisable can tell whether a fade-out is
        // running and stop it.
        overlayTween = TweenAlpha.Begin(overlay.gameObject, ScaleTime, 0.0f);
        overlayTween.method = UITweener.Method.EaseIn;
        overlayTween.style = UITweener.Style.Once;
    }
    
    protected override void OnDisable() {
        base.OnDisable();
        if (overlay) {
            // A running fade-out is heading for zero, so nothing is saved. Otherwise the current
            // alpha, such as 0.5 while disabled, is saved and put back by OnEnable.
            if (overlayTween != null && overlayTween.enabled) {
                overlayAlphaOnDisable = null;
            } else {
                overlayAlphaOnDisable = overlay.alpha;
            }
			
            if (overlayTween != null) {
                overlayTween.enabled = false;
            }
            overlay.alpha = 0;
        }
    }
    
    protected override void OnEnable() {
        base.OnEnable();
        if (overlay) {
            if (overlayAlphaOnDisable != null) {
                overlay.alpha = (float)overlayAlphaOnDisable;
                overlayAlphaOnDisable = null;
            }
        }
    }
}
