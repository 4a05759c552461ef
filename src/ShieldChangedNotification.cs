/*
 * On Live notifications with a positive expiry, stores the new shield expiry on the notification's
 * profile and refreshes the watch accessory when that profile is the session's.
 */
using com.torvinex.wolf.commands;

public class ShieldChangedNotification : NotificationBase
{
	private ShieldChangeTO to;

	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		this.to = notificationTo.shieldChanged;
	}

	protected override void OnAddedLive()
	{
		base.OnAddedLive();
		
		if (this.to != null && this.to.shieldExpiry > 0)
		{
			Profile.Records.ShieldExpiryTime = DateUtils.UnixTimeStampToDateTime(this.to.shieldExpiry);

			// Profile was captured when the notification was created, so the refresh is skipped if
			// the session's profile has changed since.
			if (Session.HasProfile && Session.Instance.Profile == Profile)
			{
				Session.Instance.WatchAccessory.Invalidate(1.0f);
			}
		}
	}
}
