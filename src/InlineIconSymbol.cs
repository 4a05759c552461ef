/*
 * Lays out an optional left label, icon sprite and right label in one row, left to right, with
 * fixed spacing. Each setter updates its widget and then calls Reposition. Reposition measures the
 * present widgets, works out a starting x from the total width and Align, and then places each
 * widget with a left pivot one after another. The icon only takes part while it has a sprite name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Layout control for left label, right label, and an icon inbetween.
/// 
/// NOTE: Text overflow must be set to reszie freely or height only.
/// </summary>
[ExecuteInEditMode]
public class InlineIconSymbol : MonoBehaviour, Symbolic
{
	public bool        InternalMaintainSprite;
	public UILabel     InternalLeftLabel;
	public UISprite    InternalIconSprite;
	public UILabel     InternalRightLabel;
	/// <summary>
	/// Gap in local units after the left label and after the icon. None is added after the right
	/// label.
	/// </summary>
	public int         InternalSpacing = 5;
	public TextAlignment Align = TextAlignment.Center;
	
	public void Set (string spriteName, string rightString)
	{
		// Clears the left label.
		Set(string.Empty, spriteName, rightString);
	}
	
	public void Set (string leftString, string spriteName, string rightString)
	{
		if ( InternalLeftLabel )  InternalLeftLabel.text  = leftString;
		SetIcon(spriteName);
		if ( InternalRightLabel ) InternalRightLabel.text = rightString;
		Reposition();
	}
	
	public void SetLeftText (string leftString)
	{
		if ( InternalLeftLabel )  InternalLeftLabel.text  = leftString;
		Reposition();
	}
	
	public void SetRightText (string rightString)
	{
		if ( InternalRightLabel ) InternalRightLabel.text = rightString;
		Reposition();
	}
	
	public void SetIcon (string spriteName)
	{
		if ( InternalIconSprite ) InternalIconSprite.spriteName = spriteName;
		Reposition();
	}
	
	public void Reposition ()
	{
		List<Bounds> bounds = new List<Bounds>();
		float totalWidth = 0f;
		
		// When the object is inactive in the hierarchy, this flag tells NGUI's bounds calculation
		// to include inactive widgets, so sizes can still be measured.
		bool useCameraViewPort = !gameObject.activeInHierarchy;
		
		Bounds widgetBounds;
		
		if (InternalLeftLabel)
		{
			widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(InternalLeftLabel.transform, useCameraViewPort);
			bounds.Add(widgetBounds);
			// Example: left 40, icon 20 and right 60 wide with spacing 5 give a total of 45 + 25 +
			// 60 = 130.
			totalWidth += widgetBounds.size.x + InternalSpacing;
			EnsureOverflow(InternalLeftLabel);
		}
		
		if (InternalIconSprite && !string.IsNullOrEmpty(InternalIconSprite.spriteName))
		{
			widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(InternalIconSprite.transform, useCameraViewPort);
			bounds.Add(widgetBounds);
			totalWidth += widgetBounds.size.x + InternalSpacing;
		}
		
		if (InternalRightLabel)
		{
			widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(InternalRightLabel.transform, useCameraViewPort);
			bounds.Add(widgetBounds);
			totalWidth += widgetBounds.size.x;
			EnsureOverflow(InternalRightLabel);
		}
		
		float startX = 0f;
		
		// Center starts at -65 for the 130 example, Right ends the row at 0, and Left starts at 0.
		if (Align == TextAlignment.Center)
			startX = totalWidth * -0.5f;
		else if (Align == TextAlignment.Right)
			startX = -totalWidth;
		
		Vector3 localPosition;
		
		if (InternalLeftLabel)
		{
			widgetBounds = bounds[0];
			// Bounds were added in left, icon, right order, so taking the first entry each time
			// pairs each widget with its own size.
			bounds.RemoveAt(0);
			
			localPosition = InternalLeftLabel.transform.localPosition;
			localPosition.x = startX;
			startX += widgetBounds.size.x + InternalSpacing;
			InternalLeftLabel.pivot = UIWidget.Pivot.Left;
			
			InternalLeftLabel.transform.localPosition = localPosition;
		}
		
		if (InternalIconSprite && !string.IsNullOrEmpty(InternalIconSprite.spriteName))
		{
			widgetBounds = bounds[0];
			bounds.RemoveAt(0);
			
			localPosition = InternalIconSprite.transform.localPosition;
			localPosition.x = startX;
			startX += widgetBounds.size.x + InternalSpacing;
			InternalIconSprite.pivot = UIWidget.Pivot.Left;
			InternalIconSprite.transform.localPosition = localPosition;
		}
		
		if (InternalRightLabel)
		{
			// Continuing the example: left at -65, icon at -20, right at 5, ending at 65.
			widgetBounds = bounds[0];
			localPosition = InternalRightLabel.transform.localPosition;
			localPosition.x = startX;
			startX += widgetBounds.size.x + InternalSpacing;
			InternalRightLabel.pivot = UIWidget.Pivot.Left;
			InternalRightLabel.transform.localPosition = localPosition;
		}
	}
	
	private void EnsureOverflow (UILabel label)
	{
		// If there's an attempt to wrap text, then bounds will be incorrect.
		if (label.overflowMethod == UILabel.Overflow.ClampContent &&
			 (int)label.overflowMethod == 0)
		{
			// Measured bounds depend on text not wrapping, so the label is switched to resize
			// freely and a debug line records where.
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			Logger.DebugCh("UI", "InlineIconSymbol requires resize freely or resize height. Changed automatically @" +
				NGUITools.GetHierarchy(label.gameObject),
				label.gameObject
			);
		}
	}
}
