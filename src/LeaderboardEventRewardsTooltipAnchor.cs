using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Tooltip of an event leaderboard row listing the rewards of the player's tier.</summary>
public class LeaderboardEventRewardsTooltipAnchor : TooltipAnchor
{
	public void ShowTooltip(LeaderboardEventReward reward)
	{
		if (reward == null)
		{
			CustomText = Lang.Tran("leaderboard-event-noreward", "Climb higher to earn a reward!");
		}
		else
		{
			var names = new List<string>();
			foreach (string id in reward.eventRewardIds)
			{
				names.Add(Lang.Tran(id));
			}
			CustomText = string.Join("\n", names.ToArray());
		}
		Show();
	}
}
