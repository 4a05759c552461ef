using UnityEngine;
using com.torvinex.wolf.liveconfig;

/// <summary>Header of an event leaderboard: the event's name and the time left to its end.</summary>
public class LeaderboardEventRewardsPanel : MonoBehaviour
{
	public UILabel TitleLabel;
	public Countdown Countdown;

	public PointsEvent Event { get; private set; }

	public void RequestLeaderboardRewards(PointsEvent leaderboardEvent)
	{
		Event = leaderboardEvent;
		if (leaderboardEvent == null)
		{
			return;
		}
		PopulateUtil.Populate(TitleLabel, Lang.Tran(leaderboardEvent.eventName));
		if (Countdown != null)
		{
			leaderboardEvent.SetupCountdown(Countdown, ServerTime.Instance.GetCurrentTimeLong());
		}
	}
}
