using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

/// <summary>
/// Leaderboard of a points event: pages are requested for the event, rows are grouped under the
/// event's reward tiers (orderedEventRewards), and the player's own tier is tracked for the sticky row.
/// </summary>
public abstract class LeaderboardEventLoader<T> : LeaderboardLoader<T>
{
	public PointsEvent leaderboardEvent;
	public LeaderboardEventRewardsPanel rewardPanel;
	public LeaderboardEventSectionCell leaderboardSectionPrefab;

	/// <summary>The event's reward tiers, best first; rows are grouped under them.</summary>
	public readonly List<LeaderboardEventReward> orderedEventRewards = new List<LeaderboardEventReward>();
	/// <summary>The reward tier the player currently reaches, or null.</summary>
	protected LeaderboardEventReward playerCurrentReward;

	public override string trackingTag
	{
		get { return "leaderboard_event"; }
	}

	protected void UpdatePlayerPosition(int rank, int score)
	{
		int index = orderedEventRewards.FindLeaderboardEventRewardIndexForRank(rank, score);
		playerCurrentReward = index >= 0 ? orderedEventRewards[index] : null;
	}

	/// <summary>Whether the event's reward tiers were asked for.</summary>
	private bool rewardsRequested;

	/// <summary>
	/// Before the first page the loader takes the visible leaderboard event when it was handed none, and asks for the
	/// event's reward tiers, so the page's rows fall into them.
	/// </summary>
	protected override void SendNextRequest(int offset)
	{
		if (leaderboardEvent == null)
		{
			leaderboardEvent = PointsEventExtension.GetVisibleLeaderboardOrTotaliserEvent(ServerTime.Instance.GetCurrentTimeLong());
		}
		if (!rewardsRequested && leaderboardEvent != null)
		{
			rewardsRequested = true;
			var rewards = new comms.GetLeaderboardEventRewardDataCommand { PointsEventId = leaderboardEvent.id };
			rewards.Execute(resp =>
			{
				if (resp.leaderboardEventRewards != null)
				{
					orderedEventRewards.Clear();
					orderedEventRewards.AddRange(resp.leaderboardEventRewards.rewards);
				}
				SendNextRequest(offset);
			}, () => SendNextRequest(offset));
			return;
		}
		var command = new comms.GetLeaderboardCommand
		{
			Type = Type,
			Offset = offset,
			Count = RequestCount,
			PointsEventId = leaderboardEvent != null ? leaderboardEvent.id : string.Empty,
		};
		command.Execute(OnResponse, OnOffline);
	}

	protected abstract void OnResponse(WolfServiceResp resp);

	protected override GameObject PopulateTableCell(SAPooledUITable table, T data, int cellIndex)
	{
		LeaderboardItem item = table.GetPooledInstance<LeaderboardItem>(Prefab);
		item.SetLeaderboardType(Type);
		if (data is PlayerLeaderBoardItemTO)
		{
			item.PopulateForEvent(leaderboardEvent, (PlayerLeaderBoardItemTO)(object)data, cellIndex);
		}
		OnPopulatedCellIndex(cellIndex);
		return item.gameObject;
	}
}
