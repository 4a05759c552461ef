/*
 * A clickable troop slot that shows one of four visual states, picked by index into
 * InternalStates: unlocked, newly unlocked, locked or next unlock. It also loads the troop's
 * portrait into every sprite in InternalSprites and shows an optional description. Awake forwards
 * clicks from ButtonSymbol to OnClick with the slot itself and starts the slot non-selectable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;

[RequireComponent(typeof(WolfButton))]
[RequireComponent(typeof(ButtonSymbol))]
public class PortalTroopUpgradeSlot : MonoBehaviour, Symbolic
{	
	public System.Action<PortalTroopUpgradeSlot> OnClick;
	
	public UILabel Desc;
	
	public List<GameObject> InternalStates;

	public List<UIScalingSprite> InternalSprites;
	
	public TroopTemplate troop;
	
	private ButtonSymbol button;
	
	void Awake()
	{
		button = GetComponent<ButtonSymbol>();
		if (button != null)
		{
			// The wrapper reads OnClick at click time, so a listener assigned after Awake is still
			// called, and no listener means nothing happens.
			button.OnClick += delegate(ButtonSymbol obj) {
                if (OnClick != null)
                {
                    OnClick(this);
                }
            };
		}
		
		// Slots start non-selectable, and callers turn input on with SetSelectable(true).
		SetSelectable(false);
	}

	public void SetSelectable(bool selectable)
	{
		if (button != null && button.collider != null)
		{
			// Collider visibility follows the argument passed in.
			button.collider.gameObject.SetActive(selectable);
		}
	}

	public void SetUnlocked(string desc = "")
	{
		// The four setters pass indices 0 to 3, so InternalStates must be ordered unlocked, new
		// unlock, locked, next unlock.
		SetIndex(0, desc);
	}

	public void SetNewUnlock(string desc = "")
	{
		SetIndex(1, desc);
	}

	public void SetLocked(string desc = "")
	{
		SetIndex(2, desc);
	}

    public void SetNextUnlock(string desc = "")
    {
        SetIndex(3, desc);
    }
	
	private void SetIndex(int index, string desc)
	{
		// Only the entry at index is shown and every other entry is hidden. An index past the end
		// hides them all, and null entries are skipped.
		for (int i = InternalStates.Count - 1; i >= 0; --i)
		{
			if (InternalStates[i])
			{
				InternalStates[i].SetActive(i == index);
			}
		}

		if (Session.Exists)
		{	
			// Ensure we always have a troop in this slot
			if (troop == null)
			{
				// The fallback troop is stored in the field, so later calls reuse it rather than
				// looking it up again.
				troop = EntityConfigUtils.FindMostBasicTroop();
			}
			
			// Set the portrait
			if (troop != null)
			{
				foreach (UIScalingSprite sprite in InternalSprites)
				{
					if (sprite)
					{
						ResourceLoader.Instance.LoadInto(sprite, troop.portrait, true);
					}
				}
			}
		}
		
		if (Desc != null)
		{
			Desc.text = desc;
			// With the default "" or a null desc, the label is hidden.
			Desc.gameObject.SetActive(!string.IsNullOrEmpty(desc));
		}
	}
}
