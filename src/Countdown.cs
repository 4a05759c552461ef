/*
 * Shows on a UILabel the time left until a target moment measured by ServerTime, refreshed every
 * frame. SetTargetTime stores the target and redraws at once. Update formats the span in the
 * chosen style, optionally wraps it in a translated format and uppercases it. It fires OnFinished
 * once when the span reaches zero and switches to a done text if one is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Countdown : MonoBehaviour
{
	private enum eTimeStyle
	{
		FullText,
		SimpleText,
		Digits_HHMMSS,
		Digits_DDHHMMSS,
		Digits_DDHHMM_HHMMSS_Threshold,
		Countdown
	};

	[SerializeField]
	private UILabel countdownLabel;

	[SerializeField]
	private eTimeStyle style = eTimeStyle.SimpleText;
	[SerializeField]
	private string formatTran;
	[SerializeField]
	private string doneTran;

	[SerializeField]
	private int thresholdInSeconds = 1440 * 60;

	[SerializeField]
	private bool adamize = false;

	private bool wasFinished = false;

	private DateTime targetTime;

	public UILabel Label { get { return countdownLabel; } }

	public Action OnFinished;

	void Awake()
	{
		// Fallback search: first the label on this object, then the first UILabel among the
		// children, inactive ones included.
		if (countdownLabel == null)
		{
			countdownLabel = GetComponent<UILabel>() ?? 
				GetComponentsInChildren<UILabel>(true).FirstOrDefault();
		}
	}
	
	public bool SetTargetTime(DateTime time)
	{
		targetTime = time;
		var now = ServerTime.Instance.GetCurrentTime();
		// A target already in the past counts as finished up front, so OnFinished is not raised
		// for it.
		var finished = now >= time;
		wasFinished = finished;
		Update();
		return finished;
	}

	public void SetFormatTran(string key)
	{
		formatTran = key;
	}

	public void SetDoneTran(string key)
	{
		doneTran = key;
	}

	public void SetCountdownLabel(UILabel label)
	{
		countdownLabel = label;
	}

	public TimeSpan TimeRemaining
	{
		get
		{
			DateTime now = ServerTime.Instance.GetCurrentTime();
			// Negative once the target has passed. Before SetTargetTime runs, targetTime is
			// DateTime's default, so this is negative then too.
			var remaining = targetTime - now;
			
			return remaining;
		}
	}
	
	void Update()
	{
		var remaining = TimeRemaining;
		if (remaining <= TimeSpan.Zero)
		{
			if (!wasFinished)
			{
				if (OnFinished != null)
				{
					OnFinished();
				}
				wasFinished = true;
			}
			// Without a done key, a finished countdown falls through and formats the zero or
			// negative span below.
			if (!string.IsNullOrEmpty(doneTran))
			{
				countdownLabel.text = Lang.Tran(doneTran);
				return;
			}
		}
		
		string strTime;
		switch (style)
		{
		case eTimeStyle.Digits_HHMMSS:
		{
			strTime = DateUtils.CreateDigitsTimeSpanString(remaining, true);
		}
			break;
		case eTimeStyle.Digits_DDHHMMSS:
		{
			strTime = DateUtils.CreateDigitsTimeSpanString(remaining, false, true);
		}
			break;
		case eTimeStyle.Digits_DDHHMM_HHMMSS_Threshold:
		{
				// Example with the default threshold: 2 days left (172800 s) takes the day-based
				// digits, while 5 hours left (18000 s) takes the HHMMSS form.
				if ( remaining.TotalSeconds >= thresholdInSeconds )
				{
					strTime = DateUtils.CreateDigitsTimeSpanString(remaining, false, true, false);
				}
				else
				{
					strTime = DateUtils.CreateDigitsTimeSpanString(remaining, true);
				}
		}
			break;
		case eTimeStyle.FullText:
		{
			strTime = DateUtils.CreateFullTimeSpanString(remaining);
		}
			break;
		case eTimeStyle.Countdown:
		{
			strTime = DateUtils.CreateCountdownFullTimeSpanString(remaining);
		}
			break;
		default:
			// eTimeStyle.SimpleText
		{
			strTime = DateUtils.CreateFriendlyTimeSpanString(remaining);
		}
			break;
		}

		if (!string.IsNullOrEmpty(formatTran))
		{
			// The formatted time is passed under both the Time and time keys.
			strTime = Lang.Tran(formatTran, new Dictionary<string, string>{ 
				{ "Time", strTime }, 
				{ "time", strTime } });
		}

		if (adamize)
		{
			strTime = strTime.ToUpper();
		}

		countdownLabel.text = strTime;
	}
}
