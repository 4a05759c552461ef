using UnityEngine;
using com.torvinex.rpc.userservice;
using com.torvinex.wolf.config;

/// <summary>
/// Entry of an account recovery code: Submit sends the recover-login request and restarts into the
/// recovered account once the server accepts it.
/// </summary>
public class RecoveryCodeDialog : BaseDialog
{
	public UIInput CodeInput;
	public UILabel ErrorLabel;

	public static RecoveryCodeDialog Show()
	{
		var migration = Config.Shared.uiDialogMigration;
		return RootUI.ShowDialog<RecoveryCodeDialog>(migration != null ? migration.RecoveryCodeDialog : null);
	}

	public void SubmitClicked()
	{
		string code = CodeInput != null ? CodeInput.value.Trim() : string.Empty;
		if (code.Length == 0)
		{
			return;
		}
		// The server checks the code; offline play never reaches it.
		if (!Session.Instance.Network.IsOnline())
		{
			OfflineUtils.ShowOfflineDialog();
			return;
		}
		Recover(this, code, ErrorLabel, Lang.Tran("recovery-code-invalid", "That code was not recognised."));
	}

	/// <summary>
	/// Sends the recover-login request for the code (the dialog's coroutine); once the server accepts it the next login
	/// names the recovered account and the game restarts into it, else the error label shows the error.
	/// </summary>
	public static void Recover(BaseDialog dialog, string code, UILabel errorLabel, string error)
	{
		dialog.StartCoroutine(new RecoverLogin(code).ExecuteTask(resp =>
		{
			if (resp != null && resp.status == ResponseStatus.OK && resp.respRecoverLogin != null)
			{
				// The next login names the recovered account.
				DeviceSettings.AuthCinta = resp.respRecoverLogin.cinta;
				DeviceSettings.AuthClide = resp.respRecoverLogin.clide;
				dialog.Close();
				App.Instance.Restart();
			}
			else
			{
				PopulateUtil.Populate(errorLabel, error);
			}
		}));
	}
}
