using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Prompt (tutorial bubble or arrow) shown for a PromptAction; tapping it, when tappable, dismisses it.</summary>
public class ActionPromptOverlay : MonoBehaviour
{
	public UILabel TextLabel;

	public PromptAction PromptAction { get; private set; }

	public void Setup(PromptAction action)
	{
		PromptAction = action;
		PopulateUtil.Populate(TextLabel, action.strings.Length > 0 ? Lang.Tran(action.strings[0]) : string.Empty);
	}

	private void OnClick()
	{
		if (PromptAction != null && PromptAction.tappable)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>Leaves the prompt list and lets a world it paused run again.</summary>
	private void OnDestroy()
	{
		if (Session.Exists && Session.Instance.Prompts != null)
		{
			Session.Instance.Prompts.Remove(this);
		}
		if (PromptAction != null && PromptAction.pause && TileWorld.Primary != null)
		{
			TileWorld.Primary.Paused = false;
		}
	}
}
