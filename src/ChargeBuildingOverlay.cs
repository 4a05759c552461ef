/*
 * Loads the charge overlay prefab named in the UI config, adds it over the current world view and
 * makes it track the given building entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Overlay over a chargeable building in the home village showing its charges.</summary>
public class ChargeBuildingOverlay : CanvasBuildingOverlayUI
{
	public UILabel ChargesLabel;

	public static ChargeBuildingOverlay Create(TileEntity entity)
	{
		UnityAsset asset = Config.UIConfig.chargeBuildingOverlayUI;
		UnityEngine.Object prefab = asset != null ? ResourceLoader.Instance.Load(asset, true) : null;
		// Returns null and adds nothing when the asset is unset, fails to load or no world view is
		// current.
		if (prefab == null || !WorldView.Current)
		{
			return null;
		}
		ChargeBuildingOverlay overlay = WorldView.Current.AddOverlayUiPrefab<ChargeBuildingOverlay>(prefab);
		if (overlay != null)
		{
			overlay.Track(entity);
		}
		return overlay;
	}

	protected override bool HideWhenWorkInProgress()
	{
		return true;
	}
}
