using System;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Asks the player for a short message (join requests, kicks, shared replays). Submit closes the
/// dialog with Submitted set when the text length is within MinLength..MaxLength; onDialogEnd runs
/// whenever the dialog closes.
/// </summary>
public class MessageEntryDialog : BaseDialog
{
	public UIInput Input;
	public ButtonSymbol SubmitButton;
	public int MinLength = 1;
	public int MaxLength = 140;

	public bool Submitted { get; private set; }

	private string inputValue = string.Empty;
	private Action<MessageEntryDialog> onEnd;

	public string InputValue
	{
		get { return Input != null ? Input.value : inputValue; }
		set { inputValue = value ?? string.Empty; if (Input != null) Input.value = inputValue; }
	}

	public static MessageEntryDialog Show(string title, string inputPreferredText, string submitButtonKey, Action<MessageEntryDialog> onDialogEnd = null)
	{
		var migration = Config.Shared.uiDialogMigration;
		MessageEntryDialog dialog = RootUI.ShowDialog<MessageEntryDialog>(migration != null ? migration.MessageEntryDialog : null);
		if (dialog != null)
		{
			dialog.onEnd = onDialogEnd;
			if (dialog.Dialog != null)
			{
				dialog.Dialog.Title = title;
				dialog.Dialog.Desc = inputPreferredText;
			}
			if (dialog.SubmitButton != null)
			{
				dialog.SubmitButton.SetText(submitButtonKey);
				dialog.SubmitButton.OnClick += b => dialog.Submit();
			}
		}
		return dialog;
	}

	/// <summary>Closes as submitted when the message length is allowed.</summary>
	public void Submit()
	{
		int length = InputValue.Length;
		if (length < MinLength || length > MaxLength)
		{
			return;
		}
		Submitted = true;
		Close();
	}

	public override void Close()
	{
		bool wasClosed = IsClosed;
		base.Close();
		if (!wasClosed && onEnd != null)
		{
			onEnd(this);
		}
	}
}
