using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using UnityEngine;

/// <summary>
/// Battle result page of a guardian battle during an arena season: the season, the season points
/// the battle earned, the player's season total and the time left in the season.
/// </summary>
public class GuardianSeasonBattleResultPage : BattleResultScreenPage
{
	public UILabel TitleLabel;
	public UILabel GainLabel;
	public UILabel TotalLabel;
	public Countdown Countdown;

	public void Setup(TileWorld world)
	{
		PointsEvent season = UserProfile.Current.GuardianMode.FindVisibleSeason();
		if (season == null)
		{
			return;
		}
		BattleDirector director = world != null ? world.FindComponent<BattleDirector>() : null;
		int gained = director != null ? director.StolenResources.Get(ResourceType.ArenaSeasonPoints) : 0;
		PopulateUtil.Populate(TitleLabel, Lang.Tran(season.eventName));
		PopulateUtil.Populate(GainLabel, "+" + StringUtils.AddCommasToNumber(gained));
		PopulateUtil.Populate(TotalLabel, StringUtils.AddCommasToNumber(season.GetCurrentScore()));
		if (Countdown != null)
		{
			season.SetupCountdown(Countdown, ServerTime.NowMs);
		}
	}
}
