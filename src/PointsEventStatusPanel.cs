/*
 * Fills a points event strip. Populate loads the score icon and then calls Refresh, which can also
 * be called on its own with a new time. Refresh updates the status text, the player's current
 * score and the countdown.
 */
using com.torvinex.wolf.liveconfig;
using UnityEngine;

/// <summary>
/// Status strip of a points event: whether it is coming, running or over, the time to its next
/// change, and the player's score with the event's score icon.
/// </summary>
public class PointsEventStatusPanel : MonoBehaviour
{
	public UILabel StatusLabel;
	public UILabel ScoreLabel;
	public UISprite ScoreIcon;
	public Countdown Countdown;

	public void Populate(PointsEvent pointsEvent, long timeStamp)
	{
		if (ScoreIcon != null && pointsEvent != null && pointsEvent.GetScoreIcon() != null)
		{
			ResourceLoader.Instance.LoadInto(ScoreIcon, pointsEvent.GetScoreIcon());
		}
		Refresh(pointsEvent, timeStamp);
	}

	public void Refresh(PointsEvent pointsEvent, long timeStamp)
	{
		if (pointsEvent == null)
		{
			return;
		}
		PointsEventUtils.EventStates state = PointsEventUtils.GetPointsEventState(pointsEvent, (ulong)timeStamp);
		string status;
		switch (state)
		{
			case PointsEventUtils.EventStates.PreActive:
				status = Lang.Tran("points-event-starts-in", "Starts in");
				break;
			case PointsEventUtils.EventStates.Active:
				status = Lang.Tran("points-event-ends-in", "Ends in");
				break;
			// Any state other than pre-active and active shows the event-over text.
			default:
				status = Lang.Tran("points-event-ended", "Event over");
				break;
		}
		PopulateUtil.Populate(StatusLabel, status);
		PopulateUtil.Populate(ScoreLabel, StringUtils.AddCommasToNumber(pointsEvent.GetCurrentScore()));
		if (Countdown != null)
		{
			// The countdown is hidden once the event is over. Otherwise SetupCountdown aims it at
			// the start before the event begins and at the end while it runs.
			bool counting = state == PointsEventUtils.EventStates.PreActive || state == PointsEventUtils.EventStates.Active;
			Countdown.gameObject.SetActive(counting);
			if (counting)
			{
				pointsEvent.SetupCountdown(Countdown, timeStamp);
			}
		}
	}
}
