/*
 * Upgrade-complete dialog for a building that provides a troop. After the base headline and
 * sprites, it adds a troop detail panel as a child of this dialog. The panel is filled with the
 * troop, its subtitle reads "name UNLOCKED!" and its level label gets the upgrade-completed line.
 * ShowInfoClicked opens the full troop detail dialog for the same troop.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Holoville.HOTween;

public class UpgradedBarrackDialog : UpgradedBuildingDialog
{
	[SerializeField]
	private TroopDetailPanel detailsPrefab;
	
	private TroopDetailPanel detailsPanel;
	
	[SerializeField]
	private Transform detailsPosition;
	
	protected override void StartPopulation()
	{
		base.StartPopulation();
		
		TroopTemplate troop = thisTemplate.providesTroop;
		// The panel is built only when a prefab is assigned and the template provides a troop.
		// Otherwise the dialog shows just the base content.
		if (detailsPrefab && (troop != null))
		{
			// Without an anchor the panel sits at the dialog's origin. The anchor's localPosition
			// is copied as is, so it lines up only if the anchor is itself a direct child of this
			// dialog.
			Vector3 position = Vector3.zero;
			if (detailsPosition != null)
			{
				position = detailsPosition.localPosition;
			}
			
			var go = NGUITools.AddChild(gameObject, detailsPrefab.gameObject);
			detailsPanel = go.GetComponent<TroopDetailPanel>();
			detailsPanel.SetTemplate(troop, false);
			detailsPanel.transform.localPosition = position;
			
			var subTitle = detailsPanel.GetComponent<LabelSymbol>();
			if (subTitle)
			{
				subTitle.SetText(Lang.Tran("upgrade-troopunlock", 
		                                   "name", EntityConfigUtils.GetName(troop), "[name] UNLOCKED!"));
			}
			
			// The fallback text is used when the translation id is missing.
			PopulateUtil.Populate(detailsPanel.LevelLabel, Lang.Tran("upgraded-buildinglevel", 
			                               new Dictionary<string, string> {
			                                   { "name", EntityConfigUtils.GetName(thisTemplate) },
			                                   { "level", StringUtils.AddCommasToNumber(thisTemplate.level) }
			                               }, "[name] Level [level] upgrade completed"));
		}
	}

	public void ShowInfoClicked()
	{
		TroopTemplate troop = thisTemplate.providesTroop;
		if (troop != null)
		{
			TroopDetailDialog dialog = TroopDetailDialog.Show();
			if (dialog)
			{
				dialog.SetTemplate(troop, false);
			}
		}
	}
}
