/*
 * Shows the result of one daily campaign day: the static openers set the day and outcome, and the
 * continue button closes the dialog and then raises OnClickAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Daily campaign day result: completed (with a continue button) or failed.</summary>
public class DailyCampaignDialog : BaseDialog
{
	/// <summary>Runs when the player taps continue.</summary>
	public event Action OnClickAction;

	public int DayIndex { get; private set; }
	public bool Completed { get; private set; }

	public static DailyCampaignDialog ShowComplete(int dayIndex)
	{
		return Open(dayIndex, true);
	}

	public static DailyCampaignDialog ShowFailed(int dayIndex)
	{
		return Open(dayIndex, false);
	}

	private static DailyCampaignDialog Open(int dayIndex, bool completed)
	{
		// ShowDialog can return null, so the day and title are set only when a dialog came back.
		DailyCampaignDialog dialog = RootUI.ShowDialog<DailyCampaignDialog>();
		if (dialog != null)
		{
			dialog.DayIndex = dayIndex;
			dialog.Completed = completed;
			if (dialog.Dialog != null)
			{
				// Each outcome has its own translation key and fallback text.
				dialog.Dialog.Title = completed ? Lang.Tran("dailycampaign-complete", "Day complete!") : Lang.Tran("dailycampaign-failed", "Day failed");
			}
		}
		return dialog;
	}

	public void ContinueClicked()
	{
		// The dialog is closed before listeners run.
		Close();
		if (OnClickAction != null)
		{
			OnClickAction();
		}
	}
}
