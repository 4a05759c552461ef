using System;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A material slot of the titan enhance dialog. Shows the material put in it (or the empty slot);
/// tapping a filled slot empties it. Every change raises OnMaterialChanged.
/// </summary>
public class EnhanceDialogMaterialHolder : MonoBehaviour
{
	public event Action OnMaterialChanged;

	public PortraitPanelSymbol Portrait;
	public GameObject EmptyNode;
	/// <summary>Shown when the slotted material matches the titan's element.</summary>
	public GameObject ElementMatchNode;
	public ButtonSymbol Button;

	private MaterialReward material;
	private TitanElementType requiredElement = TitanElementType.TitanElementWildcard;

	public MaterialReward Material
	{
		get { return material; }
		set
		{
			if (material == value)
			{
				return;
			}
			material = value;
			Refresh();
			if (OnMaterialChanged != null)
			{
				OnMaterialChanged();
			}
		}
	}

	public void SetRequiredElement(TitanElementType element)
	{
		requiredElement = element;
		Refresh();
	}

	private void Awake()
	{
		if (Button == null)
		{
			Button = GetComponent<ButtonSymbol>();
		}
		if (Button != null)
		{
			Button.ResetOnClick(b => { if (material != null) { Sound.PostEvent("troop_unassign"); Material = null; } });
		}
		Refresh();
	}

	private void Refresh()
	{
		GameObjectUtils.SetActiveIfExists(EmptyNode, material == null);
		GameObjectUtils.SetActiveIfExists(Portrait, material != null);
		GameObjectUtils.SetActiveIfExists(ElementMatchNode, material != null && ConfigUtils.GetElementType(material) == requiredElement);
		if (material != null && Portrait != null)
		{
			Portrait.SetTemplate(material, 1, false);
		}
	}
}
