/*
 * Lists every trial from the shared config as a pooled table of toasts, each filled from its
 * trial.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>List of titan trials with the player's progress in each.</summary>
public class TitanTrialsDialog : BaseDialog
{
	public SAPooledUITable Table;
	public TitanTrialToast ItemPrefab;

	public static TitanTrialsDialog Show()
	{
		TitanTrialsDialog dialog = RootUI.ShowDialog<TitanTrialsDialog>();
		if (dialog != null && dialog.Table != null && dialog.ItemPrefab != null)
		{
			dialog.Table.Populate<TitanTrialToast, TitanTrial>(dialog.ItemPrefab, Config.Shared.titanTrials, (item, trial) => item.Setup(trial));
		}
		return dialog;
	}
}
