/*
 * Shows one trial's title, description and reward thresholds, and highlights those the player's
 * progress has reached. Its claim button is enabled only while the trial reports a claimable
 * reward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>One titan trial: its description and rewards.</summary>
public class TitanTrialsDetailDialog : BaseDialog
{
	public SAPooledUITable Table;
	public TitanTrialProgressItem RewardPrefab;
	/// <summary>Claims the next reward threshold the player's progress has reached.</summary>
	public ButtonSymbol ClaimButton;

	public TitanTrial Trial { get; private set; }

	public static TitanTrialsDetailDialog Show(TitanTrial trial)
	{
		TitanTrialsDetailDialog dialog = RootUI.ShowDialog<TitanTrialsDetailDialog>();
		if (dialog != null)
		{
			dialog.Trial = trial;
			if (dialog.Dialog != null)
			{
				dialog.Dialog.Title = Lang.Tran(trial.name);
				dialog.Dialog.Desc = Lang.Tran(trial.description);
			}
			if (dialog.Table != null && dialog.RewardPrefab != null)
			{
				dialog.Table.Populate<TitanTrialProgressItem, TitanTrialReward>(dialog.RewardPrefab, trial.rewardThresholds, (item, reward) =>
				{
					item.Setup(reward);
					// Progress is read from the session profile for each reward row; a row is
					// active once progress is at or past its threshold.
					item.SetActive(trial.GetProgress(Session.Instance.Profile.Titans) >= reward.threshold);
				});
			}
			if (dialog.ClaimButton != null)
			{
				dialog.ClaimButton.ResetOnClick(b => dialog.Claim());
			}
			// Sets the button's starting state before any click.
			dialog.RefreshClaim();
		}
		return dialog;
	}

	private void Claim()
	{
		TitanTrialReward reward = Trial.GetClaimableReward(Session.Instance.Profile);
		if (reward != null)
		{
			comms.ClaimTitanTrialCommand.CreateAndEnqueue(Trial, reward);
		}
		// The button is refreshed even when no reward was found to claim.
		RefreshClaim();
	}

	private void RefreshClaim()
	{
		if (ClaimButton != null)
		{
			ClaimButton.Enabled = Trial.GetClaimableReward(Session.Instance.Profile) != null;
		}
	}
}
