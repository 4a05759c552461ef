/*
 * Live war progress TOs update the profile's contest state, then refresh the watch accessory if
 * the notification's profile is still the session's.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;


public class WarProgressNotification : NotificationBase
{
	private ContestTO contestTo;
	
	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		contestTo = notificationTo.warProgress;
	}
	
	protected override void OnAddedLive()
	{
		base.OnAddedLive();
		
		Profile.Contests.UpdateState(contestTo, ContestStateUpdatePeriod.Live);
		
		if (Session.HasProfile && Session.Instance.Profile == Profile)
		{
			Session.Instance.WatchAccessory.Invalidate(1.0f);
		}
	}
}
