using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Invites a player without an alliance to find and join one, or to found one under a name of their own.</summary>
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

	/// <summary>Asks for the new alliance's name (within the configured lengths) and creates it.</summary>
	public void CreateClicked()
	{
		Close();
		MessageEntryDialog dialog = MessageEntryDialog.Show(Lang.Tran("alliance-create-title", "Create Kingdom"), Lang.Tran("alliance-create-desc", "Name your kingdom"), Lang.Tran("alliance-create-cta", "Create"), entry =>
		{
			if (entry.Submitted)
			{
				comms.CreateAllianceCommand.StartCoroutine(entry.InputValue.Trim());
			}
		});
		if (dialog)
		{
			dialog.MinLength = (int)Config.Globals.minAllianceName;
			dialog.MaxLength = (int)Config.Globals.maxAllianceName;
		}
	}
}
