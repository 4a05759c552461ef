using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Tells the player the signed-in account belongs to another village and lets them choose.</summary>
public class ProfileConflictDialog : BaseDialog
{
	public static ProfileConflictDialog Show()
	{
		return RootUI.ShowDialog<ProfileConflictDialog>(Config.Shared.uiConfig.profileConflictDialog);
	}

	/// <summary>Keeps this device's village and restarts into it.</summary>
	public void KeepClicked()
	{
		Close();
		App.Instance.Restart();
	}
}
