/*
 * Hub dialog for the titan collection. Show loads the prefab named in the UI config, adds it, and
 * calls SetTitans, which stores the player's titans and wires six category buttons. Clicking any
 * button opens the detail dialog with that button's element shown first. The titan-trial button
 * depends on a feature flag, and its RoosterSymbol count comes from the profile's quests.
 */
using System;

using com.torvinex.utils;
using com.torvinex.winter;
using com.torvinex.winter.collection;
using com.torvinex.wolf;
using com.torvinex.wolf.config;
using com.torvinex.wolf.ui;
using SA.Foundation.Events;

using UnityEngine;
public class TitanCollectionDialog : BaseDialog
{
	public TitanCategoryButton AllButton;
	public TitanCategoryButton FireButton;
	public TitanCategoryButton NatureButton;
	public TitanCategoryButton LightningButton;
	public TitanCategoryButton DeathButton;
	public TitanCategoryButton IceButton;

	public GameObject TitanTrialButton;
	public RoosterSymbol TitanTrialRooster;

	public TitanCollectionDetailDialog DetailDialogPrefab;
	
	private PlayerTitans titans;

	void Awake()
	{
	}
	
	private void SetUpButton( TitanCategoryButton button, TitanElementType element )
	{
		if ( button != null )
		{
			button.SetUp( element, titans );
			button.OnClick += OnClick;
		}
	}
	
	private void OnClick(TitanElementType element)
	{
		TitanCollectionDetailDialog.Show(DetailDialogPrefab, titans, element, null);
	}

	public void OnTitanTrialClick()
	{
		TitanTrialsDialog.Show();
	}

	
	private void SetTitans( PlayerTitans titans )
	{
		// Stored before the buttons are set up, because SetUpButton hands this value to each
		// button.
		this.titans = titans;
		
		SetUpButton(FireButton, TitanElementType.TitanElementFire);
		SetUpButton(NatureButton, TitanElementType.TitanElementNature);
		SetUpButton(LightningButton, TitanElementType.TitanElementLightning);
		SetUpButton(DeathButton, TitanElementType.TitanElementDeath);
		SetUpButton(IceButton, TitanElementType.TitanElementIce);
		// The All button maps to the wildcard element.
		SetUpButton(AllButton, TitanElementType.TitanElementWildcard);

		// Shown only when the titanTrials feature resolves to true, with false passed to Resolve
		// as the fallback.
		GameObjectUtils.SetActiveIfExists(TitanTrialButton, ConfigUtils.Resolve(Config.Features.titanTrials, false));
		if (TitanTrialRooster != null)
		{
			// Given a formula rather than a number, so the count is read from the profile's quests
			// each time the symbol calls it.
			TitanTrialRooster.SetRoosterFormula(GetTitanTrialRoosterCount);
		}
	}

	private int GetTitanTrialRoosterCount()
	{
		return Session.Instance.Profile.Quests.GetNumClaimableTitanTrials();
	}

	protected override string GetTrackingAppFunnelPage ()
	{
		return "titan_collection";
	}

	public static TitanCollectionDialog Show(PlayerTitans titans)
	{
		var titanCollectionDialogPrefab = Config.Shared.uiConfig.titanCollectionDialog;

		// Returns null when the config entry is missing or the prefab fails to load.
		if (titanCollectionDialogPrefab != null)
		{
			UnityEngine.Object prefab = ResourceLoader.Instance.Load(titanCollectionDialogPrefab, false);
			if (prefab != null)
			{
				var dialog = RootUI.AddDialogPrefab<TitanCollectionDialog>(prefab);
				dialog.SetTitans(titans);

				return dialog;
			}
		}

		return null;
	}
}
