/*
 * Handles losing a relic bid. Live notifications clear the alliance's current bidding relic id and
 * show the lost-bid dialog immediately, while AtSync ones put the same dialog on the non-battle
 * queue. Historic ones only populate the TO.
 */
using UnityEngine;
using com.torvinex.wolf.commands;

public class RelicBiddingLostNotification : NotificationBase
{
	private RelicBiddingLostTO to;
	
	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		this.to = notificationTo.relicBiddingLost;
		
		Debug.Log("<color=lime>RelicBiddingLostNotification for " + notificationTo.relicBiddingLost.relicId + "</color>");
	}
	
	protected override void OnAddedLive()
	{
		base.OnAddedLive();
		
		if (this.to != null)
		{
			// An empty id marks that the alliance is no longer bidding.
			Session.Instance.Profile.Alliance.Info.CurrentBiddingRelicId = string.Empty; // We're no longer bidding :(
		}
		
		ShowDialog();
	}
	
	protected override void OnAddedAtSync()
	{
		base.OnAddedAtSync();
		
		Session.Instance.Queues.QueueNonBattle(ShowDialog);
	}
	
	private void ShowDialog()
	{
		if (this.to != null)
		{
			// ShowDialog does nothing when the TO is missing.
			RelicBiddingLostDialog.ShowForRelic(this.to.relicId);
		}
	}
}
