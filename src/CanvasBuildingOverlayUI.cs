using UnityEngine;

/// <summary>
/// Overlay over a building in the home world (canvas). Subclasses that HideWhenWorkInProgress are
/// hidden while the building is being built or upgraded.
/// </summary>
public class CanvasBuildingOverlayUI : WorldTrackingUI
{
	private UIPanel panel;

	protected virtual void Start()
	{
		panel = GetComponent<UIPanel>() ?? gameObject.AddComponent<UIPanel>();
		RefreshVisibility();
	}

	protected virtual void OnDestroy()
	{
	}

	protected virtual bool HideWhenWorkInProgress()
	{
		return false;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		RefreshVisibility();
	}

	private void RefreshVisibility()
	{
		bool hide = HideWhenWorkInProgress() && TrackingEntity != null && TrackingEntity.Building != null && TrackingEntity.Building.WorkInProgress;
		if (panel != null)
		{
			panel.alpha = hide ? 0f : 1f;
		}
	}
}
