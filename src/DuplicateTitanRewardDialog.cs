/*
 * On Start, reads the reward collection from the RewardDialog on the same object and takes the
 * first reward of its first entry. If that reward is a titan-level reward, it shows the titan as
 * unlocked and its duplicate material with a count of 1.
 */
using System.Linq;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class DuplicateTitanRewardDialog : MonoBehaviour 
{
	[SerializeField]
	PortraitPanelSymbol titanPortrait;
	
	[SerializeField] 
	PortraitPanelSymbol matPortrait;
	
	private void Start()
	{
		var dialog = gameObject.GetComponent<RewardDialog>();
		if (dialog != null)
		{
			var rewards = dialog.GetRewardCollection();
			if (rewards != null)
			{
				var first = rewards.rewardCounts.First();
				if (first != null)
				{
					var rews = first.rewards;
					if (rews != null)
					{
						// Only the first reward of the first entry is displayed.
						Populate(rews[0]);
					}
				}
			}
		}
	}
	
	private void Populate(RewardTO reward)
	{
		if (reward.rewardTemplate is TitanLevelReward)
		{
			var t = Config.Shared.GetTitanById(((TitanLevelReward)reward.rewardTemplate).titan_id);
			if (t != null)
			{
				titanPortrait.SetTemplate(t, PortraitPanelSymbol.TitanLockedType.AsUnlocked, false);
				matPortrait.SetTemplate(t.duplicateTitanMaterial, 1);
			}
		}
	}
}
