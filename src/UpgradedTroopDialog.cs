/*
 * Opens the troop-upgraded dialog named in the UI config and fills it with the troop's translated
 * name as the title and the troop's details in its panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Celebrates a finished troop upgrade with the troop's new level.</summary>
public class UpgradedTroopDialog : BaseDialog
{
	public TroopDetailPanel Panel;

	/// <summary>
	/// Returns null for a null troop or when RootUI gives no dialog. A missing Dialog or Panel part
	/// is skipped, so a partly set up dialog still opens.
	/// </summary>
	public static UpgradedTroopDialog ShowForTroop(TroopTemplate troop)
	{
		if (troop == null)
		{
			return null;
		}
		UpgradedTroopDialog dialog = RootUI.ShowDialog<UpgradedTroopDialog>(Config.Shared.uiConfig.troopUpgradedDialog);
		if (dialog != null)
		{
			if (dialog.Dialog != null)
			{
				dialog.Dialog.Title = Lang.Tran(troop.name);
			}
			if (dialog.Panel != null)
			{
				dialog.Panel.SetTemplate(troop, false);
			}
		}
		return dialog;
	}
}
