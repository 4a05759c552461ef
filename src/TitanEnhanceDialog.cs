using System;
using System.Collections.Generic;
using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Upgrades a titan with materials; skipToUpgrade preselects a material.</summary>
public class TitanEnhanceDialog : BaseDialog
{
	public PortraitPanelSymbol Portrait;
	public TitanEnhanceMaterialSelect MaterialSelect;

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
		}
		return dialog;
	}
}
