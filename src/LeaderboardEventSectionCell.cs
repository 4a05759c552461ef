using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Section header of an event leaderboard: the rank band of one reward tier (or its points band
/// when the tier is by points), with the tier's rewards in a tooltip. The band holding
/// highlightRank (-1 for none) is highlighted.
/// </summary>
public class LeaderboardEventSectionCell : MonoBehaviour
{
	public UILabel RankLabel;
	public GameObject Highlight;
	public LeaderboardEventRewardsTooltipAnchor RewardsTooltip;

	public LeaderboardEventReward Reward { get; private set; }

	public void Setup(LeaderboardEventReward reward, int highlightRank)
	{
		Reward = reward;
		string text = string.Empty;
		if (reward != null)
		{
			bool byPoints = reward.maxRank <= 0 && reward.minRank <= 0;
			int min = byPoints ? reward.minPoints : reward.minRank;
			int max = byPoints ? reward.maxPoints : reward.maxRank;
			string key = byPoints ? "leaderboard-event-points-band" : "leaderboard-event-rank-band";
			text = min == max
				? Lang.Tran(key + "-single", "value", StringUtils.AddCommasToNumber(min), byPoints ? "[value] points" : "Rank [value]")
				: Lang.Tran(key, new Dictionary<string, string> { { "min", StringUtils.AddCommasToNumber(min) }, { "max", max > 0 ? StringUtils.AddCommasToNumber(max) : "+" } }, byPoints ? "[min] - [max] points" : "Rank [min] - [max]");
		}
		PopulateUtil.Populate(RankLabel, text);
		bool inBand = reward != null && highlightRank >= 0 && highlightRank + 1 >= reward.minRank && (reward.maxRank <= 0 || highlightRank + 1 <= reward.maxRank);
		GameObjectUtils.SetActiveIfExists(Highlight, inBand);
	}

	/// <summary>Tapping the header lists the tier's rewards.</summary>
	public void OnClick()
	{
		if (RewardsTooltip != null)
		{
			RewardsTooltip.ShowTooltip(Reward);
		}
	}
}
