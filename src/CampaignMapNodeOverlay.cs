/*
 * Shows one of three objects for a campaign node's state: past when completed, present when
 * playable but not completed, and future otherwise. Populate does nothing unless the view is a
 * campaign node view with a node.
 */
using UnityEngine;

public class CampaignMapNodeOverlay : MapNodeOverlayUI
{
	[SerializeField] private GameObject past;
	[SerializeField] private GameObject present;
	[SerializeField] private GameObject future;
	
	protected override void Populate ()
	{
		CampaignMapNodeView node = NodeView as CampaignMapNodeView;
		if(node && node.Node != null) {
			SetNode(node.Node);
		}
	}
	
	public void SetNode (PlayerCampaignNode node)
	{
		int state = 2;
		// Completion is checked first, so a completed node shows past even if it could still be
		// played.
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
