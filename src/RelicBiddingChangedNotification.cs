/*
 * Records which relic the alliance is currently bidding on. Only Live notifications update the
 * alliance info; every period populates the TO and logs the new id.
 */
using UnityEngine;
using com.torvinex.wolf.commands;

public class RelicBiddingChangedNotification : NotificationBase
{
	private RelicBiddingChangedTO to;
	
	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		this.to = notificationTo.relicBiddingChanged;

		Debug.Log("<color=lime>RelicBiddingChangedNotification MY CurrentBiddingRelic now " + notificationTo.relicBiddingChanged.biddingRelicId + "</color>");
	}
	
	protected override void OnAddedLive()
	{
		base.OnAddedLive();
		
		// The alliance info takes whatever id the TO carries, replacing the previous one.
		if (this.to != null)
		{
			Session.Instance.Profile.Alliance.Info.CurrentBiddingRelicId = this.to.biddingRelicId;
		}
	}
}
