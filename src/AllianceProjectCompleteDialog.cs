/*
 * Opens the project-complete dialog through RootUI and gives it a localised title when both the
 * dialog and its inner Dialog exist. The caller gets the dialog, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Celebrates an alliance project being completed.</summary>
public class AllianceProjectCompleteDialog : BaseDialog
{
	public static AllianceProjectCompleteDialog Show(com.torvinex.wolf.model.AllianceProjectStatusTO status)
	{
		AllianceProjectCompleteDialog dialog = RootUI.ShowDialog<AllianceProjectCompleteDialog>();
		if (dialog != null && dialog.Dialog != null)
		{
			dialog.Dialog.Title = Lang.Tran("project-complete-title", "Project complete!");
		}
		return dialog;
	}
}
