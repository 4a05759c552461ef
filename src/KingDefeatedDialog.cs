using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Shown when the player defeats the enemy king in a war; Ended runs as it closes.</summary>
public class KingDefeatedDialog : BaseDialog
{
	public Action Ended;

	public static KingDefeatedDialog CreateDialog(WorldPlayerInfo defender, ContestType contestType)
	{
		var migration = Config.Shared.uiDialogMigration;
		KingDefeatedDialog dialog = RootUI.ShowDialog<KingDefeatedDialog>(migration != null ? migration.KingDefeatedDialog : null);
		if (dialog != null && dialog.Dialog != null && defender != null)
		{
			dialog.Dialog.Desc = Lang.Tran("king-defeated", "name", defender.Name, "You defeated [name]!");
		}
		return dialog;
	}

	public override void Close()
	{
		bool wasClosed = IsClosed;
		base.Close();
		if (!wasClosed && Ended != null)
		{
			Ended();
		}
	}
}
