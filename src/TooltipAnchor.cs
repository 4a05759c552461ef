using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>
/// Shows a tooltip next to this element while it is pressed. The text comes from TooltipKey (a
/// translation key) or CustomText; CtaEnabled shows the tooltip's call-to-action line.
/// </summary>
public class TooltipAnchor : MonoBehaviour
{
	public string TooltipKey;
	public bool CtaEnabled = true;
	/// <summary>Keeps the tooltip inside the screen.</summary>
	public bool ConstrainWithinViewport;
	public Vector3 Offset = new Vector3(0f, 60f, 0f);

	[System.NonSerialized] public string CustomTitle;
	[System.NonSerialized] public string CustomText;
	[System.NonSerialized] public string CustomCta;

	private GameObject tooltip;

	public bool IsShowing
	{
		get { return tooltip != null; }
	}

	public string Title
	{
		get { return !string.IsNullOrEmpty(CustomTitle) ? CustomTitle : string.Empty; }
	}

	public string Text
	{
		get { return CustomText ?? (string.IsNullOrEmpty(TooltipKey) ? string.Empty : Lang.Tran(TooltipKey)); }
	}

	public void SetTexts(string title, string text, string cta)
	{
		CustomTitle = title;
		CustomText = text;
		CustomCta = cta;
	}

	private void OnPress(bool pressed)
	{
		if (pressed)
		{
			Show();
		}
		else
		{
			Hide();
		}
	}

	/// <summary>Opens the tooltip (the configured tooltip prefab) beside this element.</summary>
	public void Show()
	{
		Hide();
		UnityAsset asset = Config.Shared != null ? Config.Shared.uiConfig.defaultTooltipPrefab : null;
		GameObject prefab = RootUI.LoadUIPrefab<LabelSymbol>(asset);
		if (prefab == null)
		{
			return;
		}
		tooltip = RootUI.AddPrefab(prefab);
		tooltip.transform.position = transform.position;
		Vector3 local = tooltip.transform.localPosition + Offset;
		if (ConstrainWithinViewport && RootUI.Exists)
		{
			float halfW = RootUI.Instance.Width * 0.5f, halfH = RootUI.Instance.Height * 0.5f;
			local.x = Mathf.Clamp(local.x, -halfW, halfW);
			local.y = Mathf.Clamp(local.y, -halfH, halfH);
		}
		tooltip.transform.localPosition = local;
		LabelSymbol labels = tooltip.GetComponent<LabelSymbol>();
		if (labels != null)
		{
			labels.SetText(Title, 0);
			labels.SetText2(Text);
			labels.SetText3(CtaEnabled ? CustomCta ?? string.Empty : string.Empty);
		}
	}

	public void Hide()
	{
		if (tooltip != null)
		{
			Destroy(tooltip);
			tooltip = null;
		}
	}

	private void OnDisable()
	{
		Hide();
	}
}
