/*
 * Asks once for the player's e-mail. Show opens the dialog and stores a callback; SubmitClicked
 * saves the address and a flag in PlayerPrefs, closes, then runs the callback. EnteredBefore reads
 * that flag.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>One-time prompt for the player's e-mail (early access); remembers that it was answered.</summary>
public class EmailAccessDialog : BaseDialog
{
	private const string EnteredKey = "EmailAccessEntered";

	public UIInput EmailInput;
	private Action onDone;

	public static bool EnteredBefore
	{
		get { return PlayerPrefs.GetInt(EnteredKey, 0) == 1; }
	}

	public static EmailAccessDialog Show(Action onEntered)
	{
		var migration = Config.Shared != null ? Config.Shared.uiDialogMigration : null;
		// A dialog prefab named in the shared config's migration settings is used when present;
		// otherwise null is passed.
		EmailAccessDialog dialog = RootUI.ShowDialog<EmailAccessDialog>(migration != null ? migration.EmailAccessEntryDialog : null);
		if (dialog != null)
		{
			dialog.onDone = onEntered;
		}
		return dialog;
	}

	public void SubmitClicked()
	{
		string email = EmailInput != null ? EmailInput.value : string.Empty;
		// The only checks are that the text is non-empty and contains "@"; otherwise the dialog
		// stays open.
		if (string.IsNullOrEmpty(email) || !email.Contains("@"))
		{
			return;
		}
		PlayerPrefs.SetString("EmailAccess", email);
		PlayerPrefs.SetInt(EnteredKey, 1);
		// Saving at once keeps EnteredBefore true on the next launch.
		PlayerPrefs.Save();
		Close();
		if (onDone != null)
		{
			onDone();
		}
	}
}
