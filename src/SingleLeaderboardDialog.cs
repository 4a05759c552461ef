using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Dialog holding one leaderboard; can also list a given set of alliance members to pick from.</summary>
public class SingleLeaderboardDialog : BaseDialog
{
	[SerializeField] private MemberLeaderboardLoader MemberLoader;

	public static SingleLeaderboardDialog Show()
	{
		return RootUI.ShowDialog<SingleLeaderboardDialog>(Config.Shared.uiConfig.singleLeaderboardDialog);
	}

	/// <summary>Lists the members (instead of a server leaderboard); a tap on one runs onSelected.</summary>
	public void SetMembersLeaderboard(List<AllianceMember> members, Action<LeaderboardItem> onSelected, LeaderboardType type)
	{
		if (MemberLoader == null)
		{
			MemberLoader = GetComponentInChildren<MemberLeaderboardLoader>(true) ?? gameObject.AddComponent<MemberLeaderboardLoader>();
		}
		MemberLoader.Type = type;
		MemberLoader.Members = members;
		MemberLoader.OnItemClicked = onSelected;
	}
}
