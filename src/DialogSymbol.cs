/*
 * Wires a dialog's title, description and close and back buttons. Awake replaces the label texts
 * with SALang translations when keys are set and marks labels as exempt from localisation checks
 * when asked. Close and back clicks are passed on to the CloseClicked and BackClicked delegates.
 * SetBackButtonVisible shows or hides the back button and slides the title beside it or into its
 * place.
 */
using UnityEngine;

// -----------------------------------------------
/// <summary>
/// Symbolic UI generic dialog
/// </summary>
public class DialogSymbol : MonoBehaviour, Symbolic
{
	public System.Action CloseClicked;
	public System.Action BackClicked;

	public UILabel      TitleLabel;
	public UILabel      DescLabel;
	public ButtonSymbol CloseButton;
	public ButtonSymbol BackButton;

	public string TitleLocalKey;
	public bool   TitleLocExempt;
	public string DescLocalKey;
	public bool   DescLocExempt;
	
	
	protected virtual void Awake ()
	{
		if (!string.IsNullOrEmpty(TitleLocalKey))
		{
			// The label's current text is passed as the second argument to the translation lookup.
			Title = SALang.Tran(TitleLocalKey, Title);
		}
		
		if (!string.IsNullOrEmpty(DescLocalKey))
		{
			Desc = SALang.Tran(DescLocalKey, Desc);
		}

		if (TitleLabel != null && TitleLocExempt)
		{
			TitleLabel.localisationExempt = true;
		}

		if (DescLabel != null && DescLocExempt)
		{
			// The exempt flags apply only to labels that are assigned.
			DescLabel.localisationExempt = true;
		}
	}
	
	// -----------------------------------------------
	public string Title
	{
		get { return TitleLabel ? TitleLabel.text : null; }
		set { if (TitleLabel) TitleLabel.text = value; }
	}
	
	public string Desc
	{
		get { return DescLabel ? DescLabel.text : null; }
		set
		{
			if (DescLabel)
			{
				// An empty or null description hides the label's GameObject, and any other text
				// shows it again.
				DescLabel.gameObject.SetActive (!string.IsNullOrEmpty(value));
				DescLabel.text = value;
			}
		}
	}
	
	// -----------------------------------------------
	public void OnCloseClicked ()
	{
		if (CloseClicked != null) CloseClicked();
	}
	
	public void OnBackClicked ()
	{
		if (BackClicked != null) BackClicked();
	}
	
	public void SetBackButtonVisible (bool visible)
	{
		// This runs before measuring. Passing true to CalculateRelativeWidgetBounds lets NGUI
		// include inactive widgets, so a hidden button is still measured.
		GameObjectUtils.SetActiveIfExists(BackButton, visible);
		
		if (TitleLabel && BackButton)
		{
			// Move the title if the back button is offset
			Vector3 p = TitleLabel.transform.localPosition;
			Bounds backButtonBounds = NGUIMath.CalculateRelativeWidgetBounds(BackButton.transform, true);
			
			if (visible)
			{
				// Example: button at x -200 with bounds from -30 to 30 puts the title at -160 when
				// shown and at -230, the button's left edge, when hidden.
				p.x = BackButton.transform.localPosition.x + backButtonBounds.max.x + 10f;
			}
			else
			{
				p.x = BackButton.transform.localPosition.x + backButtonBounds.min.x;
			}
			
			TitleLabel.transform.localPosition = p;
		}
	}
}
