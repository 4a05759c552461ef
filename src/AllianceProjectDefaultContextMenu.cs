using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Context menu of an alliance project node; also sets up the countdown of temporary projects.</summary>
public class AllianceProjectDefaultContextMenu : BaseContextMenuOverlay
{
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
