/*
 * Records the relic the alliance now owns from Live notifications and resyncs the relic building
 * in the world view.
 */
using UnityEngine;
using com.torvinex.wolf.commands;

public class RelicChangedNotification : NotificationBase
{
	private RelicChangedTO to;
	
	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		this.to = notificationTo.relicChanged;

		Debug.Log("<color=lime>RelicChangedNotification MY RelicID now " + notificationTo.relicChanged.ownedRelicId + "</color>");
	}
	
	protected override void OnAddedLive()
	{
		base.OnAddedLive();
		
		if (this.to != null)
		{
			Session.Instance.Profile.Alliance.Info.RelicId = this.to.ownedRelicId;
		}

		// The relic building is resynced only when the primary tile world uses a CanvasWorldSetup,
		// and this runs even if the TO was missing.
		if (TileWorld.Primary != null && TileWorld.Primary.Setup is CanvasWorldSetup)
		{
			TileWorld.Primary.Entities.SyncRelicBuilding(Profile.Alliance);
		}
	}
}
