using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Invites a player without an alliance to find and join one.</summary>
public class JoinAllianceDialog : BaseDialog
{
	public static JoinAllianceDialog Show()
	{
		var migration = Config.Shared.uiDialogMigration;
		return RootUI.ShowDialog<JoinAllianceDialog>(migration != null ? migration.JoinAllianceDialog : null);
	}

	public void SearchClicked()
	{
		Close();
		SearchAllianceDialog.Show();
	}
}
