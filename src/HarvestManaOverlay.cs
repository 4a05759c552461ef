using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Mana harvested from a building in battle, flying from the building to the spells bar.</summary>
public class HarvestManaOverlay : WorldTrackingUI
{
	public UILabel AmountLabel;
	public float FlyTime = 0.8f;

	private BattleSpellsBar bar;
	private int mana;
	private float age;

	public static HarvestManaOverlay Create(TileEntity giver, int mana, BattleSpellsBar bar)
	{
		UnityAsset asset = Config.UIConfig.harvestManaOverlayUI;
		UnityEngine.Object prefab = asset != null ? ResourceLoader.Instance.Load(asset, true) : null;
		HarvestManaOverlay overlay = prefab != null && WorldView.Current ? WorldView.Current.AddOverlayUiPrefab<HarvestManaOverlay>(prefab) : null;
		if (overlay == null)
		{
			// Without the overlay the mana arrives at once.
			bar.AddMana(mana);
			return null;
		}
		overlay.bar = bar;
		overlay.mana = mana;
		overlay.Track(giver);
		PopulateUtil.Populate(overlay.AmountLabel, "+" + mana);
		return overlay;
	}

	protected override void LateUpdate()
	{
		age += Time.deltaTime;
		if (age < FlyTime || bar == null)
		{
			base.LateUpdate();
			return;
		}
		// Arrived: the bar gets the mana and the overlay goes.
		bar.AddMana(mana);
		mana = 0;
		Destroy(gameObject);
	}

	private void OnDestroy()
	{
		if (mana > 0 && bar != null)
		{
			bar.AddMana(mana);
		}
	}
}
