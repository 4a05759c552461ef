/*
 * Opens the requirement dialog and fills in the data's title, description and button text; the
 * button only closes the dialog.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Tells the player what is needed before an action can be done.</summary>
public class RequirementDialog : BaseDialog
{
	public ButtonSymbol CtaButton;

	public static RequirementDialog Show(RequirementDialogData data)
	{
		RequirementDialog dialog = RootUI.ShowDialog<RequirementDialog>();
		if (dialog != null)
		{
			if (dialog.Dialog != null)
			{
				dialog.Dialog.Title = data.Title;
				dialog.Dialog.Desc = data.Desc;
			}
			if (dialog.CtaButton != null)
			{
				dialog.CtaButton.SetText(data.CTA);
				// Each shown dialog is a new instance, so this close handler is attached once per
				// dialog.
				dialog.CtaButton.OnClick += b => dialog.Close();
			}
		}
		return dialog;
	}
}
