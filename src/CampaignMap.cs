/*
 * Builds the campaign map scene from the static CampaignToLoad, which must be set before this
 * object awakes. Awake registers Current, points the render link at the campaign's map image and
 * fetches or creates the player's record for that campaign. Start places one node view per node,
 * then pans to and selects the first playable one. Ambient sound runs from Start until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;
using com.torvinex.wolf.playfab;

public class CampaignMap : MapView
{
	[SerializeField] private WeakTextureRendererLink renderLink;

	public static CampaignGroup CampaignToLoad;

	public static CampaignMap Current;

	public PlayerCampaignGroup Campaign {
		get;
		private set;
	}
	
	protected override void Awake ()
	{
		Current = this;
		base.Awake ();
		
		// CampaignToLoad is dereferenced without a null check.
		if(CampaignToLoad.mapImage != null && renderLink != null) {
			renderLink.MainTextureGUID = CampaignToLoad.mapImage.id;
		}
		
		// pre-emptively create a group record in case the player doesn't have a local one.
		Campaign = Session.Instance.Profile.Campaign.FindGroup(CampaignToLoad, create:true);
	}

	protected override void Start(){
		base.Start ();
		
		if (Campaign == null) {
			return;
		}

		PopulateNodes ();
		Analytics.TrackEvent("app.view", "app_funnel_page", "pve_map_shown");
		Sound.PostEvent("amb_map", gameObject);
	}
	
	protected override void OnDestroy(){
        base.OnDestroy();
		Sound.PostStopEvent("amb_map", gameObject);
	}

	void PopulateNodes ()
	{
		List<PlayerCampaignNode> pNodes = Campaign.Nodes;
		
		// Only min(positions, nodes) views are created, so any node without a spawn position is
		// not shown.
		List<Vector3> spawnPositions = GetSpawnPositions(pNodes.Count);

		BaseMapNodeView best = null;
		for (int i = 0, iMax = Mathf.Min (spawnPositions.Count, pNodes.Count); i < iMax; ++i) {
			PlayerCampaignNode pNode = pNodes [i];
			Vector3 spawnPosition = spawnPositions [i];
			
			// Template coordinates replace the generated x and y unless both are zero, which
			// counts as unset; z always keeps the generated value.
			if (pNode.NodeTemplate.mapPositionX != 0 || pNode.NodeTemplate.mapPositionY != 0) {
				spawnPosition.x = pNode.NodeTemplate.mapPositionX;
				spawnPosition.y = pNode.NodeTemplate.mapPositionY;
			}
			
			var node = CreateNodeView<CampaignMapNodeView> (spawnPosition);
			node.SetNode (pNode);
			AddNodeOverlay (node);

			// best is the first node in list order that can be played.
			if (best == null) {
				if (pNode.CanPlay()) {
					best = node;
				}
			}
		}
		
		if (best) {
			Vector3 pos = best.transform.position;
			// The camera pans on the x and z ground axes of the chosen node.
			Camera.PanToPosition(pos.x, pos.z);
			SetSelection(best);
		}
	}
}
