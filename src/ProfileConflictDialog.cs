using System;
using UnityEngine;
using com.torvinex.rpc.userservice;
using com.torvinex.wolf.config;

/// <summary>Tells the player the signed-in account belongs to another village and lets them choose.</summary>
public class ProfileConflictDialog : BaseDialog
{
	public UILabel NameLabel;
	public UILabel LevelLabel;
	public UILabel ErrorLabel;

	public static ProfileConflictDialog Show()
	{
		return RootUI.ShowDialog<ProfileConflictDialog>(Config.Shared.uiConfig.profileConflictDialog);
	}

	/// <summary>The conflict naming an account other than this device's; null when there is none.</summary>
	private LoginConflict Other
	{
		get
		{
			var conflicts = Session.Instance.ProfileConflicts;
			return conflicts != null ? conflicts.Find(c => c.clide != Session.Instance.Profile.Clide) : null;
		}
	}

	protected override void Start()
	{
		base.Start();
		LoginConflict other = Other;
		if (other != null)
		{
			PopulateUtil.Populate(NameLabel, other.name);
			PopulateUtil.Populate(LevelLabel, Lang.Tran("profile-conflict-level", "level", other.level.ToString(), "Level [level]"));
		}
	}

	/// <summary>Keeps this device's village and restarts into it.</summary>
	public void KeepClicked()
	{
		Close();
		App.Instance.Restart();
	}

	/// <summary>Takes the other village: the next login names its account, as a recovery code does.</summary>
	public void TakeOtherClicked()
	{
		LoginConflict other = Other;
		if (other != null)
		{
			RecoveryCodeDialog.Recover(this, other.clide, ErrorLabel, Lang.Tran("profile-conflict-failed", "The other village could not be loaded."));
		}
	}
}
