using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Upgrades a titan with materials; skipToUpgrade preselects a material.</summary>
public class TitanEnhanceDialog : BaseDialog
{
	public PortraitPanelSymbol Portrait;
	public TitanEnhanceMaterialSelect MaterialSelect;
	/// <summary>Confirms the slotted materials (raises MaterialSelect.OnConfirm).</summary>
	public ButtonSymbol EnhanceButton;

	private List<MaterialReward> selectedMaterials = new List<MaterialReward>();

	public TitanTemplate Titan { get; private set; }
	public MaterialReward PreselectedMaterial { get; private set; }

	public static TitanEnhanceDialog Show(TitanTemplate titan, MaterialReward skipToUpgrade, bool fromBrowser)
	{
		TitanEnhanceDialog dialog = RootUI.ShowDialog<TitanEnhanceDialog>();
		if (dialog != null)
		{
			dialog.Titan = titan;
			dialog.PreselectedMaterial = skipToUpgrade;
			if (dialog.Portrait != null)
			{
				dialog.Portrait.SetTemplate(titan, PortraitPanelSymbol.TitanLockedType.AsUnlocked);
			}
			if (dialog.Dialog != null)
			{
				dialog.Dialog.Title = Lang.Tran(titan.name);
			}
			if (dialog.EnhanceButton != null)
			{
				dialog.EnhanceButton.ResetOnClick(b => { if (dialog.MaterialSelect != null && dialog.MaterialSelect.OnConfirm != null) dialog.MaterialSelect.OnConfirm(); });
			}
			if (dialog.MaterialSelect != null)
			{
				dialog.MaterialSelect.OnMaterialChanged = dialog.MaterialsChanged;
				dialog.MaterialSelect.OnConfirm = dialog.Enhance;
				dialog.MaterialSelect.SetUp(titan.elementType);
				if (skipToUpgrade != null)
				{
					dialog.MaterialSelect.SelectMaterial(skipToUpgrade);
				}
			}
		}
		return dialog;
	}

	private void MaterialsChanged(List<MaterialReward> materials)
	{
		selectedMaterials = materials;
		if (EnhanceButton != null)
		{
			EnhanceButton.Enabled = materials.Count > 0;
		}
	}

	/// <summary>Shows what each of the titan's levels unlocks and how far its experience is toward the next.</summary>
	public void LevelsClicked()
	{
		TitanLevelsDialog.Show(Titan.id);
	}

	/// <summary>Enhances the titan with the slotted materials; the command refuses unaffordable or capped enhances.</summary>
	private void Enhance()
	{
		if (selectedMaterials.Count == 0)
		{
			return;
		}
		comms.EnhanceTitanCommand.TryCreateAndEnqueue(Titan, new List<MaterialReward>(selectedMaterials), EnhanceComplete);
		if (MaterialSelect != null)
		{
			MaterialSelect.OnEnhanceComplete();
		}
	}

	/// <summary>The server's answer gave the titan its new level and experience.</summary>
	private void EnhanceComplete()
	{
		if (this != null && Portrait != null)
		{
			Portrait.SetTemplate(Titan, PortraitPanelSymbol.TitanLockedType.AsUnlocked);
		}
	}
}
