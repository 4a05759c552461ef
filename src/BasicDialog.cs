using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic message dialog: title, headline, body and one button per choice. The layout (DialogData.Type,
/// e.g. "title-headline-1") names the prefab under UI/Dialogs. A choice runs its action and closes
/// the dialog; with no choices a single OK button closes it.
/// </summary>
public class BasicDialog : BaseDialog
{
	public const string DefaultType = "title-headline-1";
	private const string PrefabPath = "UI/Dialogs/";

	public class DialogData
	{
		public string Type = DefaultType;
		public string Title;
		public string Headline;
		public string Body;
		/// <summary>Button text to action, in display order.</summary>
		public Dictionary<string, Action> Buttons;

		public DialogData()
		{
		}

		public DialogData(string type)
		{
			Type = type;
		}
	}

	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel headlineLabel;
	[SerializeField] private UILabel bodyLabel;
	[SerializeField] private ButtonSymbol buttonPrefab;
	[SerializeField] private UIGrid buttonGrid;

	private readonly List<ButtonSymbol> buttons = new List<ButtonSymbol>();
	private bool defaultButton;

	public DialogData Data { get; private set; }

	public static BasicDialog Show(string message, Dictionary<string, Action> options = null)
	{
		return Show(new DialogData { Body = message, Buttons = options });
	}

	public static BasicDialog Show(DialogData data)
	{
		string type = string.IsNullOrEmpty(data.Type) ? DefaultType : data.Type;
		BasicDialog prefab = Resources.Load<BasicDialog>(PrefabPath + type);
		if (prefab == null)
		{
			Debug.LogError("BasicDialog: no layout " + type);
			return null;
		}
		BasicDialog dialog = RootUI.AddDialogPrefab<BasicDialog>(prefab.gameObject);
		dialog.Setup(data);
		return dialog;
	}

	protected virtual void Setup(DialogData data)
	{
		Data = data;
		SetLabel(titleLabel, data.Title);
		SetLabel(headlineLabel, data.Headline);
		SetLabel(bodyLabel, data.Body);

		foreach (ButtonSymbol old in buttons)
		{
			if (old)
			{
				Destroy(old.gameObject);
			}
		}
		buttons.Clear();
		defaultButton = false;
		if (buttonPrefab == null)
		{
			return;
		}
		buttonPrefab.gameObject.SetActive(false);
		if (data.Buttons != null && data.Buttons.Count > 0)
		{
			foreach (KeyValuePair<string, Action> choice in data.Buttons)
			{
				AddButton(choice.Key, choice.Value);
			}
		}
		else
		{
			AddButton(Lang.Tran("ok", "OK"));
			defaultButton = true;
		}
	}

	/// <summary>Adds a button that closes the dialog, then runs action; the first added replaces the default OK.</summary>
	public ButtonSymbol AddButton(string text, Action action = null)
	{
		if (buttonPrefab == null)
		{
			return null;
		}
		if (defaultButton)
		{
			defaultButton = false;
			foreach (ButtonSymbol old in buttons)
			{
				if (old)
				{
					Destroy(old.gameObject);
				}
			}
			buttons.Clear();
		}
		GameObject parent = buttonGrid ? buttonGrid.gameObject : buttonPrefab.transform.parent.gameObject;
		ButtonSymbol button = NGUITools.AddChild(parent, buttonPrefab.gameObject).GetComponent<ButtonSymbol>();
		button.gameObject.SetActive(true);
		button.SetText(text);
		button.OnClick += b => Choose(action);
		buttons.Add(button);
		if (buttonGrid)
		{
			buttonGrid.Reposition();
		}
		return button;
	}

	/// <summary>Shows the frame's close button.</summary>
	public void ShowCloseButton()
	{
		if (Dialog != null)
		{
			GameObjectUtils.SetActiveIfExists(Dialog.CloseButton, true);
		}
	}

	private static void SetLabel(UILabel label, string text)
	{
		if (label)
		{
			label.gameObject.SetActive(!string.IsNullOrEmpty(text));
			label.text = text ?? string.Empty;
		}
	}

	private void Choose(Action action)
	{
		Close();
		if (action != null)
		{
			action();
		}
	}

	protected override string GetTrackingAppFunnelPage()
	{
		return "basic_dialog";
	}
}
