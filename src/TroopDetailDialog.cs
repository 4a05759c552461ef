using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Full details of a troop: name, description, level and stats.</summary>
public class TroopDetailDialog : BaseDialog
{
	public TroopDetailPanel Panel;

	public TroopTemplate Template { get; private set; }

	public static TroopDetailDialog Show()
	{
		return RootUI.ShowDialog<TroopDetailDialog>(Config.Shared.uiConfig.troopDetailDialogPrefab);
	}

	/// <summary>Shows a troop; summoned troops are shown as given by a boost, level -1 means the player's level.</summary>
	public void SetTemplate(TroopTemplate troop, bool summoned, Action onClose = null, int level = -1)
	{
		Template = troop;
		if (Dialog != null)
		{
			Dialog.Title = Lang.Tran(troop.name);
		}
		if (Panel != null)
		{
			Panel.SetTemplate(troop, summoned, level);
		}
		if (onClose != null)
		{
			Closed += d => onClose();
		}
	}
}
