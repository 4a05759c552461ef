/*
 * Blacksmith upgrade-complete dialog. The continue button closes it, and the subtitle's literal
 * "XX" is replaced by the building's effective level. Troops unlocked at this level are listed as
 * cells marked unlocked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class UpgradedBlacksmithDialog : UpgradedBuildingDialog
{
	[SerializeField]
	private ButtonSymbol continueButton;
	
	// Upgrade labels.
	[SerializeField]
	private TroopLevelUnlockCell cellPrefab;
	
	[SerializeField]
	private SAPooledUITable table;

	private void Awake()
	{
		continueButton.OnClick += delegate(ButtonSymbol obj) {
			Close();
		};
    }

	protected override void StartPopulation()
	{
		base.StartPopulation();
		
		if (subTitleLabel != null)
		{
			// This runs after base.StartPopulation set the subtitle. If that text has no "XX", it
			// stays unchanged.
			subTitleLabel.text = subTitleLabel.text.Replace("XX", building.EffectiveLevel.ToString());
		}
		
		// Get the list of new troops unlocked.
		IList<TroopTemplate> unlocks = EntityConfigUtils.FindTroopsUnlockedAtLevel(thisTemplate);

		// Init the list.
		if (table)
		{
			table.KeepInvisible = true;
			table.Populate(cellPrefab, unlocks, PopulateCell);
		}
    }

	private void PopulateCell(TroopLevelUnlockCell cell, TroopTemplate unlock)
	{
		cell.Populate(unlock, true);
	}
}
