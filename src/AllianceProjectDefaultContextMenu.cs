using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Context menu of an alliance project node: the alliance's current project on the node's upgrade
/// path (its name and level); also sets up the countdown of temporary projects.
/// </summary>
public class AllianceProjectDefaultContextMenu : BaseContextMenuOverlay
{
	[SerializeField] private PortraitPanelSymbol portrait;

	/// <summary>Shows the project of the alliance's status on the template's upgrade path, else the template itself.</summary>
	public void SetProject(AllianceProjectTemplate template)
	{
		Alliance alliance = Session.Instance.MyAlliance;
		AllianceProjectStatus status = alliance != null ? alliance.Projects.GetCurrentStatusByUpgradePath(template.upgradePath_id) : null;
		if (portrait != null)
		{
			portrait.SetTemplate(status != null && status.Template != null ? status.Template : template, true);
		}
	}

	/// <summary>Counts down to the end of the live temporary project on the given upgrade path.</summary>
	public static void SetupTemporaryCountdown(Countdown countdown, string upgradePathId)
	{
		var project = Config.LiveConfig != null ? Config.LiveConfig.GetTemporaryAllianceProjectById(upgradePathId) : null;
		if (countdown == null || project == null)
		{
			return;
		}
		countdown.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)project.endTime));
	}
}
