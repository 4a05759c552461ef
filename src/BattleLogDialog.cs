using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>The player's recent battles (attacks and defences) with their results.</summary>
public class BattleLogDialog : BaseDialog
{
	public SAPooledUITable Table;
	public BattleLogItem ItemPrefab;

	/// <summary>Shows attacks when attacks is set, else defences.</summary>
	public static BattleLogDialog Show(bool attacks)
	{
		var migration = Config.Shared.uiDialogMigration;
		BattleLogDialog dialog = RootUI.ShowDialog<BattleLogDialog>(migration != null ? migration.BattleLogDialog : null);
		if (dialog != null && dialog.Table != null && dialog.ItemPrefab != null)
		{
			UserRecords records = Session.Instance.Profile.Records;
			dialog.Table.Populate(dialog.ItemPrefab, attacks ? records.RecentAttacks : records.RecentDefences, (item, result) => item.Populate(result));
		}
		return dialog;
	}
}
