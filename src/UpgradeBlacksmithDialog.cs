using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using com.torvinex.wolf.config;

/// <summary>
/// Pre-upgrade dialog for the blacksmith listing time, costs and troops unlocked at the next level.
/// </summary>
public class UpgradeBlacksmithDialog : BaseDialog
{
	// Base template labels.
	public UILabel ItemLevelLabel;
	public UILabel NextLevelLabel;
	public UILabel TimeToComplete;
	
	// Upgrade labels.
	[SerializeField]
	private TroopLevelUnlockCell cellPrefab;
	
	[SerializeField]
	private SAPooledUITable table;
	
	[SerializeField]
	private ButtonSymbol upgradeButton;
	
	// The tile entity we are displaying.
	public TileEntity Entity;

	protected override void Start()
	{
		base.Start();
		
		// Without an entity nothing is populated, and the click handler would also need it.
		if (Entity == null) return;
		
		BuildingTemplate template = Entity.TemplateAsBuilding;
		
		// Find Level.
		int itemLevel = template.level;
		int nextLevel = template.level + 1;
		
		// Assumes a next level exists; at the maximum level the time and cost lookups below would
		// have no upgrade to read.
		BuildingTemplate upgrade = EntityConfigUtils.FindNextBuildingLevel(template, false);

		// However if we are currently BEING BUILT then we want
		// to fudge the levels so so we dislpay lvl 0 as the base.
		if (Entity.Building.BeingBuilt)
		{
			// While under construction the levels shift down one, so a building at level 1 shows 0
			// to 1.
			nextLevel = itemLevel;
			itemLevel = itemLevel - 1;
		}
		
		// Populate current level.
		if (TimeToComplete)
		{
			TimeToComplete.text = Lang.Tran("timeToUpgrade", new Dictionary<string, string> {
				{ 
					"time", DateUtils.CreateFriendlyTimeSpanString(upgrade.upgradeSecs) 
				}
			});
		}
		
		// Populate Next level label.
		if (NextLevelLabel)
		{
			// A next level of zero or less hides the label.
			if (nextLevel > 0)
			{
				NextLevelLabel.gameObject.SetActive(true);
				NextLevelLabel.text = EntityConfigUtils.GetLevelString(nextLevel);
			}
			else
			{
				NextLevelLabel.gameObject.SetActive(false);
			}
		}
		
		// Populate ITEM level label.
		PopulateUtil.Populate(ItemLevelLabel, EntityConfigUtils.GetLevelString(itemLevel));
		
		// Populate upgrade costs.
		if (upgradeButton)
		{
			// Inactive children are included so hidden cost symbols are still found; the first
			// takes the main cost and the second the extra cost.
			ResourceAmountSymbol[] costs = upgradeButton.GetComponentsInChildren<ResourceAmountSymbol>(true);
			if (costs.Length > 0)
			{
				TrySetCost(costs[0], upgrade.cost);
				
				if (costs.Length > 1)
				{
					TrySetCost(costs[1], upgrade.extraCost);
				}
			}
		}
	
		// Get the list of new troops unlocked.
		IList<TroopTemplate> unlocks = EntityConfigUtils.FindTroopsUnlockedAtNextLevel(template);
		
		// Init the list.
		if (table)
		{
			table.KeepInvisible = true;
			table.Populate(cellPrefab, unlocks, PopulateCell);
		}
	}

	private void TrySetCost(ResourceAmountSymbol costSymbol, Resource cost)
	{
		if (ConfigUtils.HasCost(cost))
		{
			costSymbol.SetCost(cost, false);
		}
		else
		{
			// A cost symbol with no cost is hidden rather than showing zero.
			costSymbol.gameObject.SetActive(false);
		}
	}
	
	private void PopulateCell(TroopLevelUnlockCell cell, TroopTemplate unlock)
	{
		cell.Populate(unlock, false);
	}
	
	public void UpgradeButtonClicked()
	{
		BuildingTemplate upgrade = Entity.Building.FindNextLevel(false);
		// The upgrade is queued and dialogs closed only if requirements succeed.
		Requirements.Act(upgrade, delegate(RequirementActionResult result) {
			if (result.Success)
			{
				comms.StartUpgradeBuildingCommand.CreateAndEnqueue(Entity.Building, upgrade);
				RootUI.Instance.CloseAllDialogs();
			}
		});
	}
}
