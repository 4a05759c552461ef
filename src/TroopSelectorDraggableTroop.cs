using System;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A troop tile of the troop selector (in the troop list or inside a banner): its portrait, hidden
/// when there is no troop. Tapping it reports the troop.
/// </summary>
public class TroopSelectorDraggableTroop : MonoBehaviour
{
	public event Action<TroopSelectorDraggableTroop> Clicked;

	public PortraitPanelSymbol Portrait;

	public TroopTemplate Troop { get; private set; }

	private void Awake()
	{
		ButtonSymbol button = GetComponent<ButtonSymbol>();
		if (button == null && Portrait != null)
		{
			button = Portrait.Button;
		}
		if (button != null)
		{
			button.ResetOnClick(b => { if (Clicked != null) Clicked(this); });
		}
	}

	public void SetTroop(TroopTemplate troop)
	{
		Troop = troop;
		GameObjectUtils.SetActiveIfExists(Portrait != null ? (UnityEngine.Object)Portrait : gameObject, troop != null);
		if (troop != null && Portrait != null)
		{
			Portrait.SetTemplate(troop);
		}
	}
}
