using com.torvinex.wolf.liveconfig;
using UnityEngine;

/// <summary>
/// Battle result page for a points event: the event and the player's score counting up from the
/// score before the battle to the score after it, once the page's turn in the auto-scroll comes.
/// </summary>
public class PointsEventBattleResultPage : BattleResultScreenPage
{
	public UILabel TitleLabel;
	public UILabel ScoreLabel;
	public UILabel GainLabel;
	public UISprite ScoreIcon;
	public Countdown Countdown;
	public float CountDuration = 1f;

	private int beforeScore;
	private int afterScore;
	private float delay;
	private float elapsed;

	/// <summary>True when the score before the battle left nothing to earn: the event has no totaliser or leaderboard.</summary>
	public static bool IsAllCollected(PointsEvent pointsEvent, int beforeScore)
	{
		return pointsEvent == null || (!pointsEvent.hasTotaliser && !pointsEvent.hasLeaderboard);
	}

	public void Setup(PointsEvent pointsEvent, int beforeScore, int afterScore, float delay, long battleTime)
	{
		this.beforeScore = beforeScore;
		this.afterScore = afterScore;
		this.delay = delay;
		elapsed = 0f;
		PopulateUtil.Populate(TitleLabel, Lang.Tran(pointsEvent.eventName));
		PopulateUtil.Populate(GainLabel, "+" + StringUtils.AddCommasToNumber(afterScore - beforeScore));
		ShowScore(beforeScore);
		if (ScoreIcon != null && pointsEvent.GetScoreIcon() != null)
		{
			ResourceLoader.Instance.LoadInto(ScoreIcon, pointsEvent.GetScoreIcon());
		}
		if (Countdown != null)
		{
			pointsEvent.SetupCountdown(Countdown, battleTime);
		}
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay)
		{
			return;
		}
		float t = CountDuration > 0f ? Mathf.Clamp01((elapsed - delay) / CountDuration) : 1f;
		ShowScore(Mathf.RoundToInt(Mathf.Lerp(beforeScore, afterScore, t)));
	}

	private void ShowScore(int score)
	{
		PopulateUtil.Populate(ScoreLabel, StringUtils.AddCommasToNumber(score));
	}
}
