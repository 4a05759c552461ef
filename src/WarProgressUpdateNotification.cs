/*
 * Live updates to a player's war progress are applied to the matching war contest stage, followed
 * by a watch accessory refresh when the notification's profile is the session's.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;


public class WarProgressUpdateNotification : NotificationBase
{
	private WarPlayerProgressUpdateTO updateTo;
	
	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		
		updateTo = notificationTo.warProgressUpdate;
	}
	
	protected override void OnAddedLive()
	{
		base.OnAddedLive();
		
		ContestStageBase stage = Profile.Contests.Get(updateTo.contestId);
		WarContestStage war = stage as WarContestStage;
		
		// A missing stage, or one that is not a war stage, is ignored, and the accessory is not
		// refreshed either.
		if (war != null)
		{
			war.UpdatePlayerProgress(updateTo);
			
			if (Session.HasProfile && Session.Instance.Profile == Profile)
			{
				Session.Instance.WatchAccessory.Invalidate(1.0f);
			}
		}
	}
}
