using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game dialog: an SABaseDialog that reports its views and closes to analytics under its app
/// funnel page, and may push a session context while open (ApplyContext).
/// </summary>
public class BaseDialog : SABaseDialog
{
	private bool closeTracked;

	/// <summary>When true the view is tracked on Start and the close on Close.</summary>
	protected virtual bool TrackEventsAutomatically
	{
		get { return true; }
	}

	protected override void Start()
	{
		base.Start();
		if (TrackEventsAutomatically)
		{
			TrackEvent("app.view");
		}
	}

	public override void Close()
	{
		bool wasClosed = IsClosed;
		base.Close();
		if (!wasClosed && TrackEventsAutomatically)
		{
			TrackCloseEvent();
		}
	}

	/// <summary>Page name used in the tracked events.</summary>
	protected virtual string GetTrackingAppFunnelPage()
	{
		return GetType().Name;
	}

	protected virtual void AddTrackingParameters(Dictionary<string, string> parameters)
	{
		parameters["app_funnel_page"] = GetTrackingAppFunnelPage();
	}

	/// <summary>Pushes the session context that applies while this dialog is open.</summary>
	protected virtual void ApplyContext()
	{
	}

	protected void TrackEvent(string eventName)
	{
		var parameters = new Dictionary<string, string>();
		AddTrackingParameters(parameters);
		Analytics.TrackEvent(eventName, parameters);
	}

	protected void TrackCloseEvent()
	{
		if (!closeTracked)
		{
			closeTracked = true;
			TrackEvent("app.close");
		}
	}
}
