using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game dialog: an SABaseDialog that reports its views and closes to analytics under its app
/// funnel page, and may push a session context while open (ApplyContext).
/// </summary>
public class BaseDialog : SABaseDialog
{
	private bool closeTracked;
	private DialogSymbol dialogSymbol;

	/// <summary>The dialog's frame (title, description, close and back buttons), or null.</summary>
	public DialogSymbol Dialog
	{
		get
		{
			if (dialogSymbol == null)
			{
				dialogSymbol = GetComponentInChildren<DialogSymbol>(true);
			}
			return dialogSymbol;
		}
	}

	/// <summary>When true the view is tracked on Start and the close on Close.</summary>
	protected virtual bool TrackEventsAutomatically
	{
		get { return true; }
	}

	protected override void Start()
	{
		base.Start();
		if (Dialog != null && Dialog.CloseClicked == null)
		{
			Dialog.CloseClicked = Close;
		}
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

	/// <summary>
	/// Opens a dialog on top of this one: its back button returns here, its close button closes
	/// both, and closing this one closes it too.
	/// </summary>
	public T OpenSubDialog<T>(UnityEngine.Object prefab) where T : BaseDialog
	{
		T sub = RootUI.AddDialogPrefab<T>(prefab);
		if (sub != null)
		{
			Closed += d =>
			{
				if (sub)
				{
					sub.Close();
				}
			};
		}
		if (sub != null && sub.Dialog != null)
		{
			sub.Dialog.SetBackButtonVisible(true);
			sub.Dialog.BackClicked = sub.Close;
			sub.Dialog.CloseClicked = () =>
			{
				sub.Close();
				Close();
			};
		}
		return sub;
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
