/*
 * Opens the report-offence dialog with what is being reported, and on confirm sends either a
 * player report with the offensive-name reason or an alliance-name report, then closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Confirms reporting a player (or an alliance name) as offensive and sends the report.</summary>
public class ReportDialog : BaseDialog
{
	public enum ReportType
	{
		Player,
		AllianceName,
	}

	private ReportType type;
	private string targetId;
	private com.torvinex.wolf.commands.NotificationTO source;

	public static ReportDialog Show(ReportType type, string targetId, com.torvinex.wolf.commands.NotificationTO srcNotification = null)
	{
		ReportDialog dialog = RootUI.ShowDialog<ReportDialog>(Config.Shared.uiConfig.reportOffenceDialog);
		if (dialog != null)
		{
			dialog.type = type;
			dialog.targetId = targetId;
			dialog.source = srcNotification;
		}
		return dialog;
	}

	public void ReportClicked()
	{
		// Any type other than Player, which means AllianceName, reports the target id as an
		// alliance name, and the source notification is passed only with player reports.
		if (type == ReportType.Player)
		{
			comms.ReportOffenceCommand.ReportPlayer(targetId, com.torvinex.wolf.commands.ReportReason.OffensivePlayerName, source);
		}
		else
		{
			comms.ReportOffenceCommand.ReportAllianceName(targetId);
		}
		Close();
	}
}
