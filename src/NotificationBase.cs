/*
 * Shared base for notifications built from server transfer objects (TOs). PopulateFromTo copies
 * id, type and timestamp from the TO. OnAdded then records the period and calls a per-period hook,
 * where AtSync and Live both lead into OnAddedNonHistoric, so subclasses can override either the
 * specific hook or the shared one. Toasts go through the canvas queue and are filled in by
 * SetupToast, and the timestamp also drives the time-ago label.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.commands;

public abstract class NotificationBase
{
	public UserProfile Profile;
	public NotificationsManager Manager;
	
	public string Id { get; protected set; }
	public NotificationType Type { get; protected set; }
	public NotificationPeriod Period { get; protected set; }

	public bool TimeStampKnown { get; private set; }
	public DateTime Timestamp { get; private set; }
	
	public NotificationBase SupersededBy { get; protected set; }

	public NotificationTO SrcNotificationTo { get; private set; }
	
	public virtual void PopulateFromTo(NotificationTO notificationTo)
	{
		this.SrcNotificationTo = notificationTo;
		Id = notificationTo.id;
		this.Type = notificationTo.type;
		SetTimestamp(notificationTo.timestamp);
	}

	public virtual void OnAdded(NotificationPeriod period)
	{
		this.Period = period;
		// A period other than these three sets Period but calls no hook.
		switch(period)
		{
			case NotificationPeriod.Historic:
				OnAddedHistoric();
				break;
			
			case NotificationPeriod.AtSync:
				OnAddedAtSync();
				break;
			
			case NotificationPeriod.Live:
				OnAddedLive();
				break;
		}
	}
	
	protected virtual void OnAddedHistoric()
	{
		// NOP
	}
	
	protected virtual void OnAddedNonHistoric(NotificationPeriod period)
	{
		// NOP
	}
	
	/// <summary>
	/// An override of this or of OnAddedLive that does not call base skips OnAddedNonHistoric for
	/// that period.
	/// </summary>
	protected virtual void OnAddedAtSync()
	{
		OnAddedNonHistoric(NotificationPeriod.AtSync);
	}
	
	protected virtual void OnAddedLive()
	{
		OnAddedNonHistoric(NotificationPeriod.Live);
	}
	
	public void SetTimestamp(long timestamp)
	{
		// A zero or negative Unix timestamp marks the time as unknown; TimeStampKnown is cleared
		// but the previous Timestamp value is left in place.
		if (timestamp > 0)
		{
			SetTimestamp(DateUtils.UnixTimeStampToDateTime(timestamp));
		}
		else
		{
			TimeStampKnown = false;
		}
	}
	
	public void SetTimestamp(DateTime timestamp)
	{
		TimeStampKnown = true;
		Timestamp = timestamp;
	}

	protected void AddToAllianceChat(string text)
	{
		// The third argument is true only for notifications added in the Historic period.
		ChatNotification.AddToAllianceChat(text, this.Timestamp, this.Period == NotificationPeriod.Historic, string.Empty);
	}
	
	public void EnqueueToast()
	{
		// The lambda runs later from the canvas queue, so the HUD is checked at that time; nothing
		// is shown if the current world view has no CanvasHud.
		Session.Instance.Queues.QueueCanvas(() => {
			if (WorldView.Current && WorldView.Current.HudUi is CanvasHud)
			{
				CanvasHud hud = WorldView.Current.HudUi as CanvasHud;
				Toast toast = hud.SpawnNotification();
				if (toast != null)
				{
					SetupToast(toast);
				}
				else
				{
					Logger.WarnCh("notification", "Failed to make toast");
				}
			}
		}, 0);
	}
	
	/// <summary>
	/// Default text for subclasses without their own toast layout, showing the runtime class name.
	/// </summary>
	protected virtual void SetupToast(Toast toast)
	{
		if (toast.Labels)
		{
			toast.Labels.SetText("Unimplemented", 0);
			toast.Labels.SetText2(GetType().Name + ".SetupToast(Toast toast)");
		}
	}
	
	public virtual void SetSupersededBy(NotificationBase parent)
	{
		this.SupersededBy = parent;
	}

	public void PopulateTimeAgo(UILabel label)
	{
		if (label)
		{
			if (this.TimeStampKnown)
			{
				TimeSpan timeAgo = ServerTime.Instance.GetCurrentTime() - Timestamp;
				// Only ages from one minute up to about twenty years are shown; for example, 30
				// seconds ago or a future timestamp (negative span) leaves the label empty.
				if (timeAgo.TotalDays < (365.25 * 20) && timeAgo.TotalSeconds >= 60)  //check its not suspiciously large or small
				{
					label.text = Lang.Tran("battle-log-time-ago", "Time", DateUtils.CreateShortTimeSpanString(timeAgo), null);
				}
				else
				{
					label.text = string.Empty;
				}
			}
			else
			{
				label.text = string.Empty;
			}
		}
	}
}
