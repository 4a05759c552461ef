using UnityEngine;

/// <summary>Toast carrying a single message, shown over everything under the UI root.</summary>
public class AlertToast : Toast
{
	public UILabel MessageLabel;

	/// <summary>Shows the message for the given number of seconds.</summary>
	public static AlertToast AddToRootUI(string message, float duration = 3f)
	{
		var migration = Config.Shared != null ? Config.Shared.uiDialogMigration : null;
		GameObject prefab = RootUI.LoadUIPrefab<AlertToast>(migration != null ? migration.AlertToast : null);
		AlertToast toast = RootUI.AddPrefab<AlertToast>(prefab);
		if (toast != null)
		{
			toast.Duration = duration;
			toast.SetMessage(message);
		}
		return toast;
	}

	public void SetMessage(string message)
	{
		if (MessageLabel != null)
		{
			MessageLabel.text = message;
		}
		else if (Labels != null)
		{
			Labels.SetText(message, 0);
		}
		Logger.InfoCh(LogChannels.UI, "AlertToast: " + message);
	}
}
