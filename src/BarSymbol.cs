/*
 * Draws up to three overlaid bars (main, secondary, tertiary) against one shared cap, with
 * optional title and value labels. Each Set*Value method stores a number and assigns it to the
 * matching Displayed* property, whose setter resizes that bar through SetBarValue. Radial filled
 * sprites get a fill fraction, and any other widget gets its width, or its height when Vertical is
 * set, scaled from the full length that GetBarSize works out. Because all three bars share Cap,
 * changing it through any setter redraws the other bars as well.
 */
using UnityEngine;

// -----------------------------------------------
/// <summary>
/// Displays 1 or more bars.
/// </summary>
public class BarSymbol : MonoBehaviour, Symbolic
{
	public UILabel InternalTitleLabel;
	public UILabel InternalValueLabel;
	public UIWidget InternalMainBar;
	public UIWidget InternalSecondaryBar;
	public UIWidget InternalTertiaryBar;
	public UIWidget InternalBarBackground;
	/// <summary>
	/// With a background widget, this is added to the background's size to give the full bar
	/// length. Without one, it is the full length itself, and a value of 0 is replaced on first
	/// draw by the secondary bar's size, or the main bar's if there is no secondary bar.
	/// </summary>
	public int InternalBarWidthOffset;
	public bool Vertical = false;
	/// <summary>
	/// When true, every change to the main bar's displayed value rewrites the value label.
	/// SetValueString sets it false.
	/// </summary>
	public bool UpdateValueString = true;
	
	public float MainValue { get; private set; }
	public float SecondaryValue { get; private set; }
	public float TertiaryValue { get; private set; }
	/// <summary>
	/// The value that fills a bar completely. It is shared by all three bars.
	/// </summary>
	public float Cap { get; private set; }
	public string Title
	{
		get { return InternalTitleLabel ? InternalTitleLabel.text : null; }
		set { if (InternalTitleLabel) InternalTitleLabel.text = value; }
	}
	
	public void SetValueString (string value)
	{
		if (InternalValueLabel)
		{
			// Turns off automatic text, so later main-value changes keep this custom string.
			UpdateValueString = false;
			InternalValueLabel.text = value;
		}
	}
	
	public void SetCap (float value)
	{
		if (Cap != value)
		{
			Cap = value;
			// Passing a cap of 0 only redraws each bar at its stored value against the new cap.
			SetValue      (MainValue,      0f);
			SetSecondaryValue(SecondaryValue, 0f);
			SetTertiaryValue (TertiaryValue,  0f);
		}
	}
	
	public void SetValue (float value, float cap = 0f)
	{
		if (cap > 0f)
		{
			// When the cap changes, the other two bars are redrawn so all three stay on the same
			// scale before this bar's own value is applied.
			if (Cap != cap)
			{
				Cap = cap;
				SetSecondaryValue (SecondaryValue, 0f);
				SetTertiaryValue  (TertiaryValue,  0f);
			}
			Cap = cap;
		}
		
		MainValue         = value;
		DisplayedMainValue = value;
	}
	
	public void SetSecondaryValue (float value, float cap = 0f)
	{
		if (cap > 0f)
		{
			if (Cap != cap)
			{
				Cap = cap;
				SetValue(MainValue, 0f);
				SetTertiaryValue (TertiaryValue, 0f);
			}
			Cap = cap;
		}
		
		SecondaryValue        = value;
		DisplayedSecondaryValue = value;
	}
	
	public void SetTertiaryValue (float value, float cap = 0f)
	{
		if (cap > 0f)
		{
			if (Cap != cap)
			{
				Cap = cap;
				SetValue      (MainValue,     0f);
				SetSecondaryValue(SecondaryValue, 0f);
			}
			Cap = cap;
		}
		
		TertiaryValue         = value;
		DisplayedTertiaryValue = value;
	}
	
	
	/// <summary>
	/// Starts at -1 until the first Set call.
	/// </summary>
	private float displayedMainValue = -1f;
	public float DisplayedMainValue
	{
		get
		{
			return displayedMainValue;
		}
		set
		{
			displayedMainValue = value;
			if (InternalMainBar) SetBarValue (InternalMainBar, value);
			if (UpdateValueString) DrawValueString();
		}
	}
	
	private float displayedSecondaryValue = -1f;
	public float DisplayedSecondaryValue
	{
		get
		{
			return displayedSecondaryValue;
		}
		set
		{
			displayedSecondaryValue = value;
			if (InternalSecondaryBar) SetBarValue (InternalSecondaryBar, value);
		}
	}
	
	private float displayedTertiaryValue = -1f;
	public float DisplayedTertiaryValue
	{
		get
		{
			return displayedTertiaryValue;
		}
		set
		{
			displayedTertiaryValue = value;
			if (InternalTertiaryBar) SetBarValue(InternalTertiaryBar, value);
		}
	}
	
	// -----------------------------------------------
	private int GetBarSize (float value)
	{
		int bar_size;
		if (InternalBarBackground)
		{
			// Example: background 200 wide plus an offset of -10 gives a full length of 190.
			bar_size = GetWidgetSize(InternalBarBackground) + InternalBarWidthOffset;
		}
		else
		{
			// The size captured here is the bar's size at first draw, so the widget must be at
			// full length at that point.
			if (InternalBarWidthOffset == 0)
				InternalBarWidthOffset = InternalSecondaryBar ? GetWidgetSize(InternalSecondaryBar) : GetWidgetSize(InternalMainBar);
			
			bar_size = InternalBarWidthOffset;
		}
		
		// Example: full length 200, Cap 100, value 25 gives 25*200/100 = 50. Results below 0 or
		// above 200 are clamped, and the fraction is truncated to an int.
		return (int) Mathf.Clamp((value * bar_size) / Cap, 0f, bar_size);
	}
	
	// -----------------------------------------------
	private void DrawValueString ()
	{
		if (InternalValueLabel)
		{
			InternalValueLabel.text = StringUtils.AddCommasToNumber(displayedMainValue, 0);
		}
	}

	/// <summary>
	/// Set a bar value to a relative width between 0 and the value of a manually assigned maximum width.
	/// Work out this maximum width by taking the width of the bar at it's default size and adding the
	/// width of the bar background (InternalBarWidthOffset).
	/// Assign this total to InternalBarWidthOffset.
	/// </summary>
	private void SetBarValue (UIWidget widget, float value)
	{
		if (IsRadial(widget))
		{
			UISprite radial_bar        = (UISprite)widget;
			// Cap is floored at 1 for the division. Example: Cap 0 and value 0.5 gives a fill of
			// 0.5, not a division by zero.
			radial_bar.fillAmount = Mathf.Clamp01(value / Mathf.Max(Cap, 1f));
		}
		else
		{
			SetWidgetSize(widget, GetBarSize(value));
		}
	}
	
	private int GetWidgetSize (UIWidget widget)
	{
		return Vertical ? widget.height : widget.width;
	}
	
	public void SetWidgetSize (UIWidget widget, int size)
	{
		if (Vertical)
			widget.height = size;
		else
			widget.width  = size;
	}

	private bool IsRadial (UIWidget widget)
	{
		if (widget is UISprite)
		{
			UISprite sprite = (UISprite) widget;
			if (sprite.type == UIBasicSprite.Type.Filled)
			{
				// Only filled sprites with one of the three radial directions count as radial.
				// Horizontal or vertical fills are resized like plain widgets.
				if (sprite.fillDirection == UIBasicSprite.FillDirection.Radial90  ||
					 sprite.fillDirection == UIBasicSprite.FillDirection.Radial180 ||
					 sprite.fillDirection == UIBasicSprite.FillDirection.Radial360)
					return true;
			}
		}
		return false;
	}
}
