/*
 * Holds the player campaign node for one map marker and switches its past, present and future
 * objects by the same rule as the overlay: completed first, then playable, otherwise future.
 */
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf;

public class CampaignMapNodeView : BaseMapNodeView
{
	[SerializeField] private GameObject past;
	[SerializeField] private GameObject present;
	[SerializeField] private GameObject future;
	
	public PlayerCampaignNode Node {
		get;
		private set;
	}
	
	public void SetNode (PlayerCampaignNode node)
	{
		Node = node;
		
		int state = 2;
		if (node.Completed) {
			state = 0;
		} else if (node.CanPlay()) {
			state = 1;
		}
		
		GameObjectUtils.SetActiveIfExists(past, state == 0);
		GameObjectUtils.SetActiveIfExists(present, state == 1);
		GameObjectUtils.SetActiveIfExists(future, state == 2);
	}
}
