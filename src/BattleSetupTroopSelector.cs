using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// Battle setup dialog where the player fills their banners with troops: one banner slot per banner
/// of the current troop squads (or of the home base's banner buildings), and the owned troops
/// below. Tapping a troop puts it in the selected (else first empty) banner; tapping a banner
/// selects it, tapping it again empties it. Confirm calls OnConfirm; PopulateToBattleWorldSetup
/// then writes the squads into the battle setup and the player's saved setup.
/// </summary>
public class BattleSetupTroopSelector : BaseDialog
{
	public Action OnConfirm;

	public BattleSetupBanner BannerPrefab;
	public UIGrid BannerGrid;
	public TroopSelectorDraggableTroop TroopPrefab;
	public UIGrid TroopGrid;
	public ButtonSymbol ConfirmButton;

	private readonly List<BattleSetupBanner> banners = new List<BattleSetupBanner>();
	private readonly List<Squad> otherSquads = new List<Squad>();
	private BattleSetupBanner selected;

	public static BattleSetupTroopSelector Show(List<TroopTemplate> troopsAvailable, List<Squad> squadsGiven, bool prefill)
	{
		BattleSetupTroopSelector dialog = RootUI.ShowDialog<BattleSetupTroopSelector>();
		if (dialog != null)
		{
			dialog.Setup(troopsAvailable ?? new List<TroopTemplate>(), squadsGiven ?? new List<Squad>(), prefill);
		}
		return dialog;
	}

	private void Setup(List<TroopTemplate> troopsAvailable, List<Squad> squadsGiven, bool prefill)
	{
		var bannerTemplates = new List<BannerTemplate>();
		var troops = new List<TroopTemplate>();
		foreach (Squad squad in squadsGiven)
		{
			if (squad.DeployType == BattleSquadTO.DeployType.TroopPortal && squad.Banner != null)
			{
				bannerTemplates.Add(squad.Banner);
				troops.Add(troopsAvailable.Contains(squad.PortalTroop) ? squad.PortalTroop : null);
			}
			else
			{
				otherSquads.Add(squad);
			}
		}
		// Banner buildings of the home base without a squad yet get an empty slot.
		TileWorld home = Session.Instance.Profile.World;
		if (home != null)
		{
			int index = 0;
			home.Entities.ForEachTargetableBuilding(building =>
			{
				if (building.ProvidesBanner != null && index++ >= bannerTemplates.Count)
				{
					bannerTemplates.Add(building.ProvidesBanner);
					troops.Add(null);
				}
				return true;
			});
		}

		for (int i = 0; i < bannerTemplates.Count; i++)
		{
			BattleSetupBanner banner = NGUITools.AddChild(BannerGrid != null ? BannerGrid.gameObject : gameObject, BannerPrefab.gameObject).GetComponent<BattleSetupBanner>();
			banner.Banner = bannerTemplates[i];
			banner.Troop = troops[i] ?? (prefill && troopsAvailable.Count > 0 ? troopsAvailable[0] : null);
			if (banner.Button != null)
			{
				banner.Button.ResetOnClick(b => BannerClicked(banner));
			}
			banners.Add(banner);
		}
		foreach (TroopTemplate troop in troopsAvailable)
		{
			TroopSelectorDraggableTroop tile = NGUITools.AddChild(TroopGrid != null ? TroopGrid.gameObject : gameObject, TroopPrefab.gameObject).GetComponent<TroopSelectorDraggableTroop>();
			tile.SetTroop(troop);
			tile.Clicked += TroopClicked;
		}
		if (BannerGrid != null)
		{
			BannerGrid.repositionNow = true;
		}
		if (TroopGrid != null)
		{
			TroopGrid.repositionNow = true;
		}
		if (ConfirmButton != null)
		{
			ConfirmButton.ResetOnClick(b => ConfirmClicked());
		}
	}

	private void BannerClicked(BattleSetupBanner banner)
	{
		if (selected == banner && banner.Troop != null)
		{
			Sound.PostEvent("troop_unassign");
			banner.Troop = null;
		}
		selected = banner;
	}

	private void TroopClicked(TroopSelectorDraggableTroop tile)
	{
		BattleSetupBanner target = selected ?? banners.Find(b => b.Troop == null) ?? (banners.Count > 0 ? banners[banners.Count - 1] : null);
		if (target != null && tile.Troop != null)
		{
			Sound.PostEvent("troop_assign");
			target.Troop = tile.Troop;
			selected = null;
		}
	}

	public void ConfirmClicked()
	{
		if (OnConfirm != null)
		{
			OnConfirm();
		}
		Close();
	}

	/// <summary>The squads as chosen: one troop squad per filled banner, then the setup's other squads.</summary>
	public List<Squad> GetSquads()
	{
		var squads = new List<Squad>();
		foreach (BattleSetupBanner banner in banners)
		{
			if (banner != null && banner.Troop != null)
			{
				squads.Add(new Squad(BattleSquadTO.DeployType.TroopPortal, banner.Banner, squads.Count + 1) { PortalTroop = banner.Troop });
			}
		}
		foreach (Squad squad in otherSquads)
		{
			squad.Id = squads.Count + 1;
			squads.Add(squad);
		}
		return squads;
	}

	/// <summary>Gives the setup the chosen squads and saves them as the player's battle setup.</summary>
	public void PopulateToBattleWorldSetup(WorldSetup setup)
	{
		List<Squad> squads = GetSquads();
		setup.SquadsGiven = squads;
		PlayerTroops troops = Session.Instance.Profile.Troops;
		BattleSetupTO battleSetup = troops.BattleSetup ?? new BattleSetupTO();
		battleSetup.squads = squads.ConvertAll(s => s.PopulateTo()).ToArray();
		troops.SaveBattleSetup(battleSetup);
	}

	protected override string GetTrackingAppFunnelPage()
	{
		return "battle_select_troop";
	}
}
