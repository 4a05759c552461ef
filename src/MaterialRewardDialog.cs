/*
 * Displays material rewards taken from the RewardDialog on the same object. Start flattens every
 * reward in the collection and keeps only material rewards. Populate then places an element icon
 * for each of up to maxCount of them on a circle inside the placeholder and fills the name and
 * experience labels. Afterwards, Update steps the labels through the whole list every UpdateRate
 * seconds, wrapping at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class MaterialRewardDialog : MonoBehaviour 
{
	/// <summary>
	/// Seconds each material's text stays on the labels before advancing.
	/// </summary>
	private const float UpdateRate = 1.8f;
	[SerializeField]
	private GameObject placeholder;
	[SerializeField]
	private UILabel textLabel;
	[SerializeField]
	private UILabel countLabel;
	
	private List<RewardTO> rewards;
	private int index = 0;
	/// <summary>
	/// Cap on icons placed; the label cycle still covers every reward.
	/// </summary>
	private int maxCount = 8;
	private float textCountdown = UpdateRate;
	
	private void Start()
	{
		var dialog = gameObject.GetComponent<RewardDialog>();
		if (dialog != null)
		{
			var rewardCollection = dialog.GetRewardCollection();
			if (rewardCollection != null && rewardCollection.rewardCounts != null)
			{
				var allRewards = new List<RewardTO>();
				foreach (var rew in rewardCollection.rewardCounts)
				{
					if (rew.rewards != null)
					{
						allRewards.AddRange(rew.rewards);
					}
				}
				
				// A backward walk removes null and non-material entries without skipping indices.
				for (int i = allRewards.Count - 1; i >= 0; i--)
				{
					var reward = allRewards[i];
					if (reward == null || reward.rewardTemplate == null || !(reward.rewardTemplate is MaterialReward))
					{
						if (reward != null && allRewards.Contains(reward))
						{
							allRewards.Remove(reward);
						}
					}
				}
				
				if (allRewards.Count > 0)
				{
					Populate(allRewards);
				}
			}
		}
	}
	
	private void Populate(List<RewardTO> rewardList)
	{
		this.rewards = rewardList;
		if (this.rewards == null)
		{
			return;
		}
		
		int rewardCount = rewards.Count;
		if (rewardCount > maxCount)
		{
			rewardCount = maxCount;
		}
		
		for (int newEmatCount = 0; newEmatCount < rewardCount; newEmatCount++)
		{
			var reward = rewards[newEmatCount];
			if (reward == null || reward.rewardTemplate == null)
			{
				continue;
			}
			var mr = reward.rewardTemplate as MaterialReward;
			if (mr == null)
			{
				continue;
			}
			var emat = Config.Shared.GetEnhanceMaterialById(mr.material_id);
			if (emat != null)
			{
				// Each shown material overwrites the labels, so they end on the last one
				// processed.
				PopulateText(emat);
				
				if (placeholder == null)
				{
					// Without a placeholder, only the first material's text is shown and no icons
					// are placed.
					return;
				}
				var contentConfig = Config.Shared.uiConfig.chestContents;
				if (contentConfig != null)
				{
					var sprites = contentConfig.EnhanceElementAssets;
					if (sprites != null)
					{
						foreach (var sp in sprites)
						{
							if (sp.type == emat.materialElement)
							{
								var asset = ResourceLoader.Instance.LoadInto(placeholder.transform, sp.uiSprite, Vector3.zero);
								if (asset != null)
								{
									asset.transform.localScale = Vector3.one;
									asset.layer = gameObject.layer;
									PositionContentAsset(asset, newEmatCount, rewardCount);
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Spaces icons evenly on a circle of radius 0.5 in the x-z plane. For 4 items, the angles 0,
	/// π/2, π and 3π/2 give (0.5,0,0), (0,0,0.5), (-0.5,0,0) and (0,0,-0.5). A single icon keeps
	/// its load position.
	/// </summary>
	private void PositionContentAsset(GameObject asset, int count, int totalCount)
	{
		if (totalCount > 1)
		{
			var midRadius = 0.5f;
			var angle = ((Mathf.PI * 2f) / totalCount) * count;
			var x = Mathf.Cos(angle);
			var z = Mathf.Sin(angle);
			
			if (asset != null)
			{
				asset.transform.localPosition = (new Vector3(x, 0, z)) * midRadius;
			}
		}
	}
	
	private void Update()
	{
		textCountdown -= Time.deltaTime;
		if (textCountdown <= 0)
		{
			Refresh();
		}
	}
	
	private void Refresh()
	{
		// The countdown restarts even when rewards is null, so Refresh runs once per interval.
		textCountdown = UpdateRate;
		++index;
		if (this.rewards != null)
		{
			// The index wraps over the full reward list, not just the capped icon count.
			if (index >= rewards.Count)
			{
				index = 0;
			}
			
			var reward = rewards[index];
			if (reward == null || reward.rewardTemplate == null)
			{
				return;
			}
			var mr = reward.rewardTemplate as MaterialReward;
			if (mr == null)
			{
				return;
			}
			
			var emat = Config.Shared.GetEnhanceMaterialById(mr.material_id);
			if (emat != null)
			{
				PopulateText(emat);
			}
		}
	}
	
	private void PopulateText(EnhanceMaterialTemplate mat)
	{
		if (textLabel != null)
		{
			textLabel.text = Lang.Tran(mat.name);
		}
		if (countLabel != null)
		{
			countLabel.text = StringUtils.AddCommasToNumber(mat.experienceGiven, 0);
		}
	}
}
