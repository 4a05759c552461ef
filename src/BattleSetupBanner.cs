/*
 * Shows one banner slot in battle setup: its troop, the troop count and bars for used and free
 * banner slots. Setting Troop and changing the hover state both rerun UpdatePortrait and
 * UpdateCount, which show a hovered troop in place of the assigned one. A static field tracks the
 * one banner whose hover highlight is on, so hovering a new banner clears the old. Awake records
 * the designer-set widths of the bar widgets and collapses them to zero; UpdateCount later scales
 * those stored widths by the troop count.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using com.torvinex.wolf.common;
using com.torvinex.wolf.config;

public class BattleSetupBanner : MonoBehaviour {

	/// <summary>
	/// Fired when the Troop attached to this Banner changes
	/// </summary>
	public event Action OnTroopChanged;

	/// <summary>
	/// Shared by every banner; UpdateHovered and ClearHover use it to switch off the previously
	/// hovered banner.
	/// </summary>
	private static BattleSetupBanner currentlyHovered = null;

	public TroopSelectorDraggableTroop DraggableTroop;
	public GameObject HoveringHighlight;
	public GameObject SlotEmpty;
	public UILabel TroopCount;
	public ButtonSymbol Button;
	public BannerTemplate Banner;

	public UIWidget[] TroopSpaceUseds = new UIWidget[0];
	public UIWidget TroopSpaceBar;

	/// <summary>
	/// Width of TroopSpaceBar captured in Awake, used as the width of one free banner slot.
	/// </summary>
	private int TroopSpaceBarWidth;

	/// <summary>
	/// Original widths parallel to TroopSpaceUseds; entry i is the unit width for troops that need
	/// i+1 banner slots.
	/// </summary>
	private int[] TroopSpaceUsedsWidth;

	private TroopTemplate troop = null;
	public TroopTemplate Troop {
		get { 
			return this.troop; 
		}
		set { 
			// The setter redraws and fires OnTroopChanged on every assignment, even when the same
			// troop is set again.
			this.troop = value; 
			UpdatePortrait(); 
			UpdateCount();
			
			if(OnTroopChanged != null) {
				OnTroopChanged();
			}
		}
	}

	private TroopTemplate hoveringTroop = null;

	public void Awake() {
		if(TroopSpaceBar) {
			this.TroopSpaceBarWidth = TroopSpaceBar.width;
			TroopSpaceBar.width = 0;
		}
		
		int length = TroopSpaceUseds.Length;
		this.TroopSpaceUsedsWidth = new int [length];
		
		for(int i = 0; i < length; i++) {
			var useWidget = TroopSpaceUseds[i];
			
			if(useWidget) {
				this.TroopSpaceUsedsWidth[i] = useWidget.width;
				
				useWidget.gameObject.SetActive(false);
				useWidget.width = 0;
			}
		}
		
		// Starts with no hover, so the highlight fades out and the count and portrait come from
		// the assigned troop.
		this.SetHovered(null);
	}

	public void UpdateHovered(TroopTemplate hoveredBy) {
		if(currentlyHovered != null && currentlyHovered != this) {
			currentlyHovered.SetHovered(null);
		}

		// Only a different hovering troop redraws and claims currentlyHovered, so repeated calls
		// with the same troop do no work.
		if(this.hoveringTroop != hoveredBy) {
			this.SetHovered(hoveredBy);
			currentlyHovered = this;
		}
	}
	
	public static void ClearHover() {
		if(currentlyHovered != null) {
			currentlyHovered.SetHovered(null);
			currentlyHovered = null;
		}
	}

	private void SetHovered(TroopTemplate hoveredBy) {
		hoveringTroop = hoveredBy;

		if(hoveredBy != null) {
			TweenAlpha.Begin(HoveringHighlight, 0.1f, 1f);
		} else {
			TweenAlpha.Begin(HoveringHighlight, 0.1f, 0f);
		}

		UpdateCount();
		UpdatePortrait();
	}
	
	private void UpdatePortrait() {
		//Update portrait in the banner
		TroopTemplate shownTroop = hoveringTroop ?? troop;
		BooleanSwitcher.SetSwitch(gameObject, shownTroop != null);
		
		if(this.DraggableTroop != null) {
			this.DraggableTroop.SetTroop(shownTroop);
		}

		GameObjectUtils.SetActiveIfExists(this.SlotEmpty, shownTroop == null);
	}

	private void UpdateCount() {
		this.UpdateCount(this.GetTroopCount());
	}

	public int GetTroopCount() {
		return this.GetTroopCount (this.Banner, this.hoveringTroop ?? this.troop);
	}
	
	private int GetTroopCount(BannerTemplate banner, TroopTemplate troop) {
		int count = 0;

		if(banner != null) {
			if(troop != null) {
				// With no troop the count falls back to the banner's slot count; with no banner it
				// stays 0, which UpdateCount shows as an empty label.
				count = BannerUtils.GetTroopCountForBanner(banner, troop, 0);
			} else {
				count = banner.numTroopSlots;
			}
		}

		return count;
	}
	
	private void UpdateCount(int amount) {
		if(TroopCount) {
			if(amount > 0) {
				TroopCount.text = Lang.Tran("troop-quantity-short", new Dictionary<string, string>{ { "Amount", amount.ToString() } }, "x[Amount]");
			} else {
				TroopCount.text = string.Empty;
			}
		}

		TroopTemplate displayTroop = hoveringTroop ?? troop;

		int maximalWidth = 0;
		Vector3 positioningFromMaximal = new Vector3();

		for(int i = 0; i < TroopSpaceUseds.Length; i++) {
			var useWidget = TroopSpaceUseds[i];

			if(useWidget) {
				// Only the widget matching the troop's slot need gets a width. Example:
				// bannerSlotsRequired 2, amount 3, stored width 20 gives index 1 a width of 60 and
				// every other widget 0, hiding them.
				int width = displayTroop != null && i + 1 == displayTroop.bannerSlotsRequired ? amount * TroopSpaceUsedsWidth[i] : 0;

				//Used if available
				useWidget.gameObject.SetActive(width > 0);
				useWidget.width = width;

				// Using >= lets the last widget with the largest width win; the free bar is later
				// placed at that widget's position shifted left by its width.
				if(width >= maximalWidth) {
					maximalWidth = width;
					positioningFromMaximal = useWidget.transform.localPosition - new Vector3(width, 0, 0);
				}
			}
		}

		if(TroopSpaceBar) {
			int width = displayTroop != null ? amount * displayTroop.bannerSlotsRequired : 0;
			// Example: 10 slots, 3 troops needing 2 slots each use 6, leaving 4 times
			// TroopSpaceBarWidth. When troops fill or exceed the slots the width is zero or
			// negative and the bar is hidden.
			int barWidth = Banner != null ? (Banner.numTroopSlots - width) * TroopSpaceBarWidth : 0;

			//Available
			TroopSpaceBar.gameObject.SetActive(barWidth > 0);
			TroopSpaceBar.width = barWidth;
			TroopSpaceBar.transform.localPosition = positioningFromMaximal;
		}
	}
}
