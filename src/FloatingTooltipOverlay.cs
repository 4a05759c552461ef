/*
 * Loads the floating tooltip prefab into the current world view's overlay and then keeps it at its
 * target's position each LateUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Short text floating over a world object (for example "Drag to move").</summary>
public class FloatingTooltipOverlay : MonoBehaviour
{
	public UILabel Label;
	/// <summary>World offset from the target.</summary>
	public Vector3 Offset;

	private Transform target;

	public static FloatingTooltipOverlay Show(Transform target, string text)
	{
		if (!WorldView.Current)
		{
			return null;
		}
		GameObject prefab = RootUI.LoadUIPrefab<FloatingTooltipOverlay>(Config.Shared.uiConfig.floatingTooltipOverlay);
		// The result is null when there is no world view or the prefab fails to load.
		FloatingTooltipOverlay overlay = prefab != null ? WorldView.Current.AddOverlayUiPrefab<FloatingTooltipOverlay>(prefab) : null;
		if (overlay != null)
		{
			overlay.target = target;
			PopulateUtil.Populate(overlay.Label, text);
			// Positions the overlay at once, so its first frame is not drawn at the prefab's own
			// position.
			overlay.LateUpdate();
		}
		return overlay;
	}

	private void LateUpdate()
	{
		// Once the target is gone, the overlay stops moving and stays where it was last placed.
		if (target == null)
		{
			return;
		}
		transform.position = TileViewUtils.UIPositionFromWorldView(target.position + Offset, transform);
	}
}
