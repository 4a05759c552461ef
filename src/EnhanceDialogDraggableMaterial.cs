using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// A tile of the enhance dialog's inventory: one kind of material with how many the player has.
/// Materials of another element are shown greyed out (invalid).
/// </summary>
public class EnhanceDialogDraggableMaterial : MonoBehaviour
{
	public PortraitPanelSymbol Portrait;
	public UILabel CountLabel;
	public GameObject InvalidNode;
	/// <summary>Shown when the material is of the titan's own element (it gives bonus experience).</summary>
	public GameObject ElementMatchNode;

	private int groupCount;

	public MaterialReward Material { get; private set; }
	public bool Invalid { get; private set; }

	public int GroupCount
	{
		get { return groupCount; }
		set
		{
			groupCount = value;
			if (CountLabel != null)
			{
				CountLabel.gameObject.SetActive(value > 1);
				CountLabel.text = "x" + value;
			}
		}
	}

	public void SetMaterial(MaterialReward material, TitanElementType requiredElement)
	{
		Material = material;
		if (Portrait != null)
		{
			Portrait.SetTemplate(material, 1, false);
		}
		GameObjectUtils.SetActiveIfExists(ElementMatchNode, ConfigUtils.GetElementType(material) == requiredElement);
	}

	public void SetInvalid(bool invalid)
	{
		Invalid = invalid;
		GameObjectUtils.SetActiveIfExists(InvalidNode, invalid);
		ButtonSymbol button = GetComponent<ButtonSymbol>();
		if (button != null)
		{
			button.Enabled = !invalid;
		}
	}
}
