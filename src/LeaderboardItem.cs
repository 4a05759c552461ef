using System;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

/// <summary>
/// One row of a leaderboard: rank, name and score of a player, alliance or alliance member. Position
/// is the zero based row index (rank - 1); an event's board passes a row's place in its reward section
/// and the row shows the rank it carries. Tapping the row runs its click callback.
/// </summary>
public class LeaderboardItem : MonoBehaviour
{
	public UILabel RankLabel;
	public UILabel NameLabel;
	public UILabel ScoreLabel;
	public GameObject MineHighlight;
	public UIWidget Background;
	public TooltipAnchor TooltipAnchor;
	/// <summary>An alliance row's flag.</summary>
	public EmblemSymbol Flag;

	[NonSerialized] public AllianceMember allianceMember;
	[NonSerialized] public AllianceSearchTO allianceItem;
	[NonSerialized] public PlayerLeaderBoardItemTO playerItem;

	/// <summary>Run when the player joins the alliance shown in this row.</summary>
	[NonSerialized] public Action JoinedCallback;

	private LeaderboardType type;
	private string relicId = string.Empty;
	private int position;
	private Action onClick;

	public void SetLeaderboardType(LeaderboardType leaderboardType)
	{
		type = leaderboardType;
	}

	public LeaderboardType GetLeaderboardType()
	{
		return type;
	}

	public void SetRelicId(string id)
	{
		relicId = id ?? string.Empty;
	}

	public void SetWidth(int width)
	{
		if (Background != null)
		{
			Background.width = width;
		}
	}

	public int GetPosition()
	{
		return position;
	}

	public void SetOnClickCallback(Action callback)
	{
		onClick = callback;
	}

	public void Populate(AllianceSearchTO data, int rowIndex, bool isMine, Action onJoined = null, bool sticky = false)
	{
		allianceItem = data;
		string name = data.alliance != null ? data.alliance.name : string.Empty;
		if (!string.IsNullOrEmpty(relicId))
		{
			name = name + " (" + Lang.Tran(relicId) + ")";
		}
		Fill(rowIndex, name, data.alliance != null ? data.alliance.honor : 0, isMine || sticky);
		if (Flag != null)
		{
			Flag.Setup(data.alliance != null ? data.alliance.flag : null);
		}
		JoinedCallback = onJoined;
	}

	public void Populate(PlayerLeaderBoardItemTO data, int rowIndex, bool isMine)
	{
		playerItem = data;
		string name = data.player != null && data.player.profile != null ? data.player.profile.name : string.Empty;
		Fill(rowIndex, name, data.score, isMine);
	}

	public void Populate(AllianceMember member, int rowIndex)
	{
		allianceMember = member;
		Fill(rowIndex, member.Name, member.Honor, member.Clide == Session.Instance.Profile.Clide);
	}

	public void PopulateForEvent(PointsEvent leaderboardEvent, PlayerLeaderBoardItemTO data, int rowIndex, bool sticky = false, Action<LeaderboardItem> clicked = null)
	{
		Populate(data, rowIndex, sticky);
		PopulateUtil.Populate(RankLabel, StringUtils.AddCommasToNumber(data.rewardPosition));
		onClick = clicked == null ? (Action)null : () => clicked(this);
	}

	private void Fill(int rowIndex, string name, long score, bool mine)
	{
		position = rowIndex;
		PopulateUtil.Populate(RankLabel, StringUtils.AddCommasToNumber(rowIndex + 1));
		PopulateUtil.Populate(NameLabel, name);
		PopulateUtil.Populate(ScoreLabel, StringUtils.AddCommasToNumber(score));
		GameObjectUtils.SetActiveIfExists(MineHighlight, mine);
	}

	private void OnClick()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
