using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

/// <summary>
/// Shows rewards the player received, grouped into counts of equal rewards, and claims them when the
/// dialog closes (unless DontClaim). Rewards queued with Enqueue are kept in the player's records
/// and shown one dialog at a time when no blocking dialog is open. The prefab is chosen by reward:
/// titan and material rewards have their own dialogs, others go by source type.
/// </summary>
public class RewardDialog : BaseDialog
{
	public enum RewardClaimMode
	{
		/// <summary>Applied to the player at once.</summary>
		Apply,
		/// <summary>Put into the inventory to be used later.</summary>
		Stash,
	}

	/// <summary>Equal rewards received together.</summary>
	[Serializable]
	public class RewardCount
	{
		public List<RewardTO> rewards = new List<RewardTO>();

		public int Count
		{
			get { return rewards.Count; }
		}
	}

	/// <summary>The rewards one dialog shows.</summary>
	[Serializable]
	public class RewardDialogCollection
	{
		public List<RewardCount> rewardCounts = new List<RewardCount>();

		public void Add(RewardTO reward)
		{
			foreach (RewardCount count in rewardCounts)
			{
				RewardTO first = count.rewards.Count > 0 ? count.rewards[0] : null;
				if (first != null && ConfigUtils.CanAggregateInventory(first.rewardTemplate, reward.rewardTemplate))
				{
					count.rewards.Add(reward);
					return;
				}
			}
			var added = new RewardCount();
			added.rewards.Add(reward);
			rewardCounts.Add(added);
		}
	}

	public UILabel TitleLabel;
	public RewardInfo RewardPrefab;
	public UIGrid RewardGrid;

	/// <summary>The dialog's buttons, first the main one.</summary>
	public List<ButtonSymbol> Buttons = new List<ButtonSymbol>();

	/// <summary>When set the rewards are shown but not claimed on close.</summary>
	public bool DontClaim;

	private RewardDialogCollection collection;
	private static bool showingQueued;

	public RewardDialogCollection GetRewardCollection()
	{
		return collection;
	}

	/// <summary>
	/// What the inventory holds is stashed: chests, boosters, materials and evolution materials,
	/// and the currency a chest gives (used later from the inventory); the rest is applied.
	/// </summary>
	public static RewardClaimMode GetRewardClaimMode(BaseReward reward)
	{
		bool stash = reward is ChestReward || reward is BattleBoosterReward || reward is MaterialReward || reward is EvolutionMaterialReward
			|| (reward is CurrencyReward && reward.sourceType == RewardSourceType.Chest);
		return stash ? RewardClaimMode.Stash : RewardClaimMode.Apply;
	}

	public static RewardDialog Show(RewardTO reward)
	{
		return Show(reward, Vector3.zero);
	}

	/// <summary>Shows one reward; vfxOffset moves the reward splash effect.</summary>
	public static RewardDialog Show(RewardTO reward, Vector3 vfxOffset)
	{
		var collection = new RewardDialogCollection();
		collection.Add(reward);
		RewardDialog dialog = Show(collection);
		if (dialog != null)
		{
			dialog.PlaySplash(vfxOffset);
		}
		return dialog;
	}

	public static RewardDialog Show(RewardDialogCollection collection)
	{
		RewardTO first = collection.rewardCounts.Count > 0 && collection.rewardCounts[0].rewards.Count > 0 ? collection.rewardCounts[0].rewards[0] : null;
		RewardDialog dialog = RootUI.ShowDialog<RewardDialog>(PrefabFor(first != null ? first.rewardTemplate : null));
		if (dialog != null)
		{
			dialog.Setup(collection);
		}
		return dialog;
	}

	private static UnityAsset PrefabFor(BaseReward reward)
	{
		UIConfig ui = Config.Shared.uiConfig;
		if (reward is TitanLevelReward && ui.titanRewardDialog != null)
		{
			return ui.titanRewardDialog;
		}
		if (reward is MaterialReward && ui.materialRewardDialog != null)
		{
			return ui.materialRewardDialog;
		}
		if (reward != null)
		{
			foreach (RewardDialogByType byType in ui.rewardDialogsByType)
			{
				if (byType.type == reward.sourceType && byType.rewardDialog != null)
				{
					return byType.rewardDialog;
				}
			}
		}
		return ui.rewardDialog;
	}

	/// <summary>Queues a reward in the player's records; queued rewards show one dialog at a time.</summary>
	public static void Enqueue(RewardTO reward)
	{
		UserRecords records = Session.Instance.Profile.Records;
		var collection = new RewardDialogCollection();
		collection.Add(reward);
		records.QueuedRewards.Add(collection);
		Session.Instance.Queues.QueueNonBattle(ShowNextQueued);
	}

	private static void ShowNextQueued()
	{
		UserRecords records = Session.Instance.Profile.Records;
		if (showingQueued || records.QueuedRewards.Count == 0)
		{
			return;
		}
		RewardDialogCollection next = records.QueuedRewards[0];
		RewardDialog dialog = Show(next);
		if (dialog == null)
		{
			return;
		}
		showingQueued = true;
		dialog.Closed += d =>
		{
			showingQueued = false;
			records.QueuedRewards.Remove(next);
			if (records.QueuedRewards.Count > 0)
			{
				Session.Instance.Queues.QueueNonBattle(ShowNextQueued);
			}
		};
	}

	private void Setup(RewardDialogCollection rewards)
	{
		collection = rewards;
		if (TitleLabel != null)
		{
			TitleLabel.text = Lang.Tran("reward-title", "Reward!");
		}
		if (RewardPrefab == null || RewardGrid == null)
		{
			return;
		}
		foreach (RewardCount count in collection.rewardCounts)
		{
			if (count.rewards.Count > 0 && count.rewards[0] != null)
			{
				RewardInfo info = NGUITools.AddChild(RewardGrid.gameObject, RewardPrefab.gameObject).GetComponent<RewardInfo>();
				info.Setup(count.rewards[0].rewardTemplate, count.Count);
			}
		}
		RewardGrid.Reposition();
	}

	private void PlaySplash(Vector3 offset)
	{
		UnityAsset vfx = Config.Shared.uiConfig.rewardSplashVFX;
		if (vfx != null)
		{
			ResourceLoader.Instance.LoadInto(transform, vfx, offset);
		}
	}

	/// <summary>Claims the rewards first, so what the closing opens (a titan's collection) shows them.</summary>
	public override void Close()
	{
		if (!IsClosed && !DontClaim && collection != null)
		{
			foreach (RewardCount count in collection.rewardCounts)
			{
				foreach (RewardTO reward in count.rewards)
				{
					if (reward != null && !reward.claimed)
					{
						reward.claimed = true;
						comms.ClaimRewardCommand.CreateAndEnqueue(Session.Instance.Profile, reward);
					}
				}
			}
		}
		base.Close();
	}

	protected override string GetTrackingAppFunnelPage()
	{
		return "reward";
	}
}
