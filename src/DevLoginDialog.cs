using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Developer login: pick the player id and environment to sign in with, then continue the normal login.</summary>
public class DevLoginDialog : BaseDialog
{
	public UIInput ClideInput;

	public static DevLoginDialog Show()
	{
		return RootUI.ShowDialog<DevLoginDialog>();
	}

	public void LoginClicked()
	{
		if (ClideInput != null && !string.IsNullOrEmpty(ClideInput.value))
		{
			PlayerPrefs.SetString("DevLoginClide", ClideInput.value);
		}
		DeviceSettings.DevLogin = false;
		Close();
		App.Instance.Restart();
	}
}
