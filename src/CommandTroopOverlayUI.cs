using System;
using UnityEngine;

/// <summary>
/// Touch target over a commandable troop in battle: pressing it reports Pressed, so the troop can be
/// commanded by dragging from the troop itself.
/// </summary>
public class CommandTroopOverlayUI : WorldTrackingUI
{
	public event Action<bool> Pressed;

	public CommandableEntityWDisplay Commandable { get; private set; }

	public void Set(CommandableEntityWDisplay commandable)
	{
		Commandable = commandable;
		Track(commandable.Entity);
	}

	private void OnPress(bool pressed)
	{
		if (Pressed != null)
		{
			Pressed(pressed);
		}
	}
}
