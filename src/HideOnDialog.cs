using UnityEngine;

/// <summary>
/// Hides its UI element while a blocking dialog is open (RootUI drives it), e.g. HUDs and world
/// overlays that would otherwise show through or over the dialog.
/// </summary>
public class HideOnDialog : MonoBehaviour
{
	private bool hidden;

	private void Start()
	{
		if (RootUI.Exists)
		{
			SetHidden(RootUI.Instance.HasBlockingDialog());
		}
	}

	public void SetHidden(bool hide)
	{
		if (hidden == hide)
		{
			return;
		}
		hidden = hide;
		foreach (UIPanel panel in GetComponentsInChildren<UIPanel>(true))
		{
			panel.alpha = hide ? 0f : 1f;
		}
	}
}
