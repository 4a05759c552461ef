/*
 * Turns NGUI pointer messages into button behaviour. ButtonSymbolMessage sits on a collider's
 * GameObject and forwards the hover, press, click and double-click messages it receives to
 * assigned delegates. In Start, ButtonSymbol adds one to its collider and points it at private
 * handlers. These handlers switch among normal, over, pressed and disabled looks by swapping
 * sprite names, toggling pressed and disabled child objects and recolouring the first label, and
 * they raise the click and press notifications. Enabled combines a private flag with the
 * collider's enabled state, and forceLookDisabled freezes the look once it is set.
 */
using UnityEngine;
using System;

public class ButtonSymbolMessage : MonoBehaviour
{
	public System.Action<bool> OnHoverAction;
	public System.Action<bool> OnPressAction;
	public System.Action OnClickAction;
	public System.Action OnDoubleClickAction;
	
	void OnHover (bool isOver)
	{
		// Disabling this component stops forwarding even though the messages still arrive.
		if (enabled && OnHoverAction != null) OnHoverAction(isOver);
	}
	
	void OnPress (bool isPressed)
	{
		if (enabled && OnPressAction != null) OnPressAction(isPressed);
	}
	void OnClick ()
	{
		if (enabled && OnClickAction != null) OnClickAction();
	}
	void OnDoubleClick ()
	{
		if (enabled && OnDoubleClickAction != null) OnDoubleClickAction();
	}
	
	/// <summary>
	/// Reuses an existing component so repeated calls do not stack duplicates.
	/// </summary>
	public static ButtonSymbolMessage Get (GameObject go)
	{
		ButtonSymbolMessage existing = go.GetComponent<ButtonSymbolMessage>();
		return existing != null ? existing : go.AddComponent<ButtonSymbolMessage>();
	}
	public static ButtonSymbolMessage Get (Component c)
	{
		return c.GetComponent<ButtonSymbolMessage>() ?? c.gameObject.AddComponent<ButtonSymbolMessage>();
	}
}

// -----------------------------------------------
/// <summary>
/// Manages the display and function of a symbolic-ui coloured button.
/// </summary>
public class ButtonSymbol : MonoBehaviour, Symbolic
{
	public event System.Action<ButtonSymbol> OnClick;
	public event System.Action<ButtonSymbol, bool> OnPress;
	public event System.Action<ButtonSymbol, bool> EnableChanged;
	
	/// <summary>
	/// If both are set, a click also sends ClickFunctionName to ClickTarget with this button as its
	/// argument.
	/// </summary>
	public GameObject ClickTarget;
	public string     ClickFunctionName;
	
	public Collider   InternalCollider;
	public bool       InternalCustomisableSprite;
	public bool       InternalPixelPerfect = true;
	
	public UISprite Sprite;
	public string InternalNormalSprite;
	public string InternalOverSprite;
	public string InternalPressedSprite;
	public string InternalDisabledSprite;
	
	public GameObject InternalPressedGo;
	public GameObject InternalDisabledGo;
	
	private bool colorInitialised = false;
	private Color InternalNormalText;
	/// <summary>
	/// These colours keep their default of Color.clear unless set, and UpdateLabelColor treats
	/// clear as "use the normal colour".
	/// </summary>
	public  Color InternalOverText;
	public  Color InternalPressedText;
	public  Color InternalDisabledText;
	
	private LabelSymbol Label;
	private InlineIconSymbol InlineIcon;
	
	public int overrideDepth = -1;
	
	/// <summary>
	/// Once set, SetState no longer changes the look. No method of this class clears it.
	/// </summary>
	private bool forceLookDisabled = false;
	
	// -----------------------------------------------
	protected virtual void Awake ()
	{
		if (overrideDepth >= 0)
			SymbolUtils.SetOverrideDepth(gameObject, overrideDepth);

		Label      = GetComponent<LabelSymbol>();
		InlineIcon = GetComponent<InlineIconSymbol>();
		
		// With no normal sprite named, falls back to the sprite's current spriteName.
		if (string.IsNullOrEmpty(InternalNormalSprite) && Sprite)
			InternalNormalSprite = Sprite.spriteName;
		
		// Falls back to a collider on this GameObject. Without any collider the button cannot be
		// enabled or receive input.
		if (!InternalCollider)
			InternalCollider = collider;
		
		// Hides both the pressed and the disabled child objects at startup.
		UpdateSubGos(ButtonState.Normal);
	}
	
	protected virtual void Start ()
	{
		if (InternalCollider)
		{
			// Hooks up in Start rather than Awake, so the collider chosen in Awake is used.
			ButtonSymbolMessage message = InternalCollider.gameObject.AddComponent<ButtonSymbolMessage>();
			message.OnClickAction = OnClickAction;
			message.OnHoverAction = OnHoverAction;
			message.OnPressAction = OnPressAction;
		}
	}
	
	// -----------------------------------------------
	public enum ButtonState
	{
		Normal,
		Over,
		Pressed,
		Disabled,
		/// <summary>
		/// An alias, so every switch on Disabled also covers Inactive.
		/// </summary>
		Inactive = Disabled
	}
	
	// -----------------------------------------------
	private bool _enabled = true;
	public virtual bool Enabled
	{
		get
		{
			// Reports false whenever the collider is missing or disabled, even if the flag is
			// true.
			return _enabled && (InternalCollider ? InternalCollider.enabled : false);
		}
		set
		{
			// Without a collider, assignment does nothing and EnableChanged is not raised.
			if (InternalCollider)
			{
				if (Enabled != value)
				{
					_enabled = value;
					ButtonState state = value ? ButtonState.Normal : ButtonState.Disabled;
					UpdateImage(state);
					UpdateLabelColor(state);
					// Raised only on a real change. A repeated false just redraws the disabled
					// look silently.
					if (EnableChanged != null) EnableChanged(this, value);
				}
				else
				{
					if (!value)
					{
						// Update the appearance on startup without triggering events
						UpdateImage(ButtonState.Disabled);
						UpdateLabelColor(ButtonState.Disabled);
					}
				}
			}
		}
	}
	
	public void Enable ()  { Enabled = true;  }
	public void Disable () { Enabled = false; }
	
	public void DisableUsingPressedState ()
	{
		Enabled = false;
		// Order matters: disabling first sets the disabled look, then the pressed look replaces it
		// while input stays blocked.
		SetState(ButtonState.Pressed);
	}
	
	public void EnableUsingDisabledState ()
	{
		Enabled = true;
		// Enabled is assigned first, so SetState still applies the disabled look. Setting the flag
		// afterwards then locks that look while clicks keep working.
		SetState(ButtonState.Disabled);
		if (EnableChanged != null) EnableChanged(this, false); // this is false here, just because it wasn't false when disabled
		forceLookDisabled = true;
	}
	
	public bool ForceLookDisabled ()
	{
		return forceLookDisabled;
	}
	
	// -----------------------------------------------
	/// <summary>
	/// Set the text of the button or a sub-element.
	/// </summary>
	public virtual void SetText (string str, int index = 0)
	{
		if (Label)
		{
			Label.SetText(str, index);
			if (InlineIcon)
				InlineIcon.Reposition();
		}
	}
	
	public virtual void SetInlineIcon (string spriteName)
	{
		if (InlineIcon)
		{
			InlineIcon.SetIcon(spriteName);
		}
	}
	
	public void SetState (ButtonState state)
	{
		if (!forceLookDisabled)
		{
			UpdateImage(state);
			UpdateLabelColor(state);
		}
	}
	
	public void RemoveButtonStatesImages (string spriteName = null)
	{
		if (Sprite)
		{
			if (string.IsNullOrEmpty(spriteName))
			{
				// With no name given, the sprite currently shown becomes the normal sprite. After
				// the state sprites are cleared, every state shows that sprite.
				InternalNormalSprite = Sprite.spriteName;
			}
			else
			{
				Sprite.spriteName = InternalNormalSprite = spriteName;
			}
		}
		
		InternalOverSprite     = null;
		InternalPressedSprite  = null;
		InternalDisabledSprite = null;
	}
	
	private void UpdateImage (ButtonState state)
	{
		if (Sprite != null)
		{
			switch (state)
			{
				// A state with no sprite name of its own shows the normal sprite.
				case ButtonState.Disabled: Sprite.spriteName = string.IsNullOrEmpty(InternalDisabledSprite) ? InternalNormalSprite : InternalDisabledSprite; break;
				case ButtonState.Pressed:  Sprite.spriteName = string.IsNullOrEmpty(InternalPressedSprite)  ? InternalNormalSprite : InternalPressedSprite;  break;
				case ButtonState.Over:     Sprite.spriteName = string.IsNullOrEmpty(InternalOverSprite)     ? InternalNormalSprite : InternalOverSprite;     break;
				default:                   Sprite.spriteName = InternalNormalSprite; break;
			}
			
			// Resizes the widget to the chosen sprite's native pixel size, so state sprites of
			// different sizes keep their own dimensions.
			if (InternalPixelPerfect)
				Sprite.MakePixelPerfect();
		}
		
		UpdateSubGos(state);
	}
	
	private void UpdateSubGos (ButtonState state)
	{
		switch (state)
		{
			case ButtonState.Disabled:
				GameObjectUtils.SetActiveIfExists(InternalPressedGo, false);
				GameObjectUtils.SetActiveIfExists(InternalDisabledGo, true);
				break;
			
			case ButtonState.Pressed:
				GameObjectUtils.SetActiveIfExists(InternalPressedGo, true);
				GameObjectUtils.SetActiveIfExists(InternalDisabledGo, false);
				break;
			
			default:
				GameObjectUtils.SetActiveIfExists(InternalPressedGo, false);
				GameObjectUtils.SetActiveIfExists(InternalDisabledGo, false);
				break;
		}
	}
	
	private void UpdateLabelColor (ButtonState state)
	{
		if ( Label )
		{
			UILabel label = Label.GetLabel(0);
			if ( label )
			{
				// The label's colour on the first call is kept as the normal colour, before any
				// state colour overwrites it.
				if (!colorInitialised)
				{
					colorInitialised = true;
					InternalNormalText = label.color;
				}
				
				Color cachedColor;
				switch ( state )
				{
					case ButtonState.Disabled: cachedColor = InternalDisabledText; break;
					case ButtonState.Pressed:  cachedColor = InternalPressedText;  break;
					case ButtonState.Over:     cachedColor = InternalOverText;     break;
					default:                   cachedColor = InternalNormalText;   break;
				}
				
				label.color = cachedColor != Color.clear ? cachedColor : InternalNormalText;
			}
		}
	}
	
	private void OnClickAction ()
	{
		if (Enabled)
		{
			// Order of notification: a message on this GameObject, then OnClick subscribers, then
			// the configured ClickTarget.
			SendMessage("OnButtonClicked", this, SendMessageOptions.DontRequireReceiver);
			
			if (OnClick != null)
				OnClick(this);
			
			if (!string.IsNullOrEmpty(ClickFunctionName) && ClickTarget != null)
				ClickTarget.SendMessage(ClickFunctionName, this);
		}
	}
	
	private void OnHoverAction (bool isOver)
	{
		if (Enabled)
			SetState(isOver ? ButtonState.Over : ButtonState.Normal);
	}
	
	private void OnPressAction (bool pressed)
	{
		if (Enabled)
		{
			SetState(pressed ? ButtonState.Pressed : ButtonState.Normal);
			
			if (OnPress != null)
				OnPress(this, pressed);
		}
	}
	
	public void ResetOnClick (System.Action<ButtonSymbol> newOnClick = null)
	{
		// Clears every existing subscriber, not only those added through this method.
		OnClick = null;
		if (newOnClick != null)
		{
			OnClick += newOnClick;
		}
	}
}
