/*
 * HUD for the campaign map. Awake subscribes to the map's selection changes, applies the current
 * selection and adds a player HUD whose anchors join this HUD's. Start pushes a context object
 * holding the campaign id and the current level, or "ended" when there is none. Each selection
 * change updates selectedLevel and pushes the context again; OnDestroy removes it. LateUpdate pops
 * the non-battle queue every frame.
 */
using UnityEngine;
using com.torvinex.wolf;
using com.torvinex.wolf.config;
using System.Collections.Generic;
using com.torvinex.wolf.model;

public class CampaignMapUI : BaseHudUi {
    [SerializeField] private PlayerHud playerHudPrefab;

    [SerializeField] private CampaignMapNodeUI nodeUiPrefab;
	private CampaignMapNodeUI nodeUi;
	
	private CampaignMapContext mapcontext;
	
	private void Awake ()
	{
		CampaignMap map = CampaignMap.Current;
		if (map) {
			map.SelectionChanged += HandleSelectionChanged;
			// This runs before Start creates mapcontext, so the initial selection updates the node
			// panel but pushes no context.
			HandleSelectionChanged (map.Selection);
		}
		if (playerHudPrefab) {
            PlayerHud ph = NGUITools.AddChild(gameObject, playerHudPrefab.gameObject).GetComponent<PlayerHud>();
            if (ph.ScreenAnchors != null) {
                screenAnchors.AddRange(ph.ScreenAnchors);
            }
		}
	}

	private void Start() {
		CampaignMap map = CampaignMap.Current;
		if (map) {
			// Looks the group up without creating it; a missing record or current node yields
			// "ended".
			var pCampaign = Session.Instance.Profile.Campaign.FindGroup(map.Campaign.GroupTemplate);
			var currLevel = pCampaign != null ? pCampaign.GetCurrentNode() : null;
			mapcontext = new CampaignMapContext(Config.GameHandle.Root) {
				campaign_id = map.Campaign.GroupTemplate.id,
				currentLevel = currLevel != null ? currLevel.NodeTemplate.id : "ended"
			};
			Session.Instance.Context.PushContext(mapcontext);
		}
	}

	protected void LateUpdate()
	{
		if(Session.Exists){
			Session.Instance.Queues.PopNonBattleQueue();
		}
	}

	private void HandleSelectionChanged (BaseMapNodeView nodeView)
	{
		if (nodeView) {
			if (!nodeUi) {
				// The node panel is created on first selection and then reused, hidden when
				// nothing is selected.
				nodeUi = MapView.CurrentMap.AddOverlayUiPrefab<CampaignMapNodeUI>(nodeUiPrefab);
			}
			nodeUi.gameObject.SetActive (true);
			nodeUi.SetView (nodeView);
			if (mapcontext != null && nodeView is CampaignMapNodeView) {
				mapcontext.selectedLevel = (nodeView as CampaignMapNodeView).Node.NodeTemplate.id;
				Session.Instance.Context.PushContext(mapcontext);
			}
		} else {
			if (nodeUi) {
				nodeUi.gameObject.SetActive (false);
			}
			if (mapcontext != null) {
				mapcontext.selectedLevel = null;
				Session.Instance.Context.PushContext(mapcontext);
			}
		}
	}
	
	private void OnDestroy() {
		if (mapcontext != null) {
			Session.Instance.Context.RemoveContext(mapcontext);
		}
	}
	
	public void BackClicked() {
		Session.Instance.Scenes.GoToHomeOrLastAttack();
	}
	
	public void MapClicked() {
		Session.Instance.Scenes.GoToWorldMap(BattleType.BTUnknown);
	}

}
