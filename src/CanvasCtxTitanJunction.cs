/*
 * Context panel for a building that holds one titan, either as a defence or as a battle troop
 * slot. Setup reads the building's titan junction into selectedDefence. It then sets the type
 * switch, portrait, no-titan placeholder and description label. Refresh reruns Setup and the
 * badge, and it runs on Start, on OnEnable and after each titan change. Picking a titan in the
 * browser sends a change-building command and then reselects the entity. The badge counts
 * available titans beyond the number recorded when the browser was last opened.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using com.torvinex.wolf.config;
using com.torvinex.wolf.pathfind;

public class CanvasCtxTitanJunction : CanvasContextBase
{
	[SerializeField]
	private ButtonSymbol changeButton;

	[SerializeField]
	private PortraitPanelSymbol titanPortrait;

	[SerializeField]
	private GameObject noTitanSelected;

	[SerializeField]
	private UILabel abilityDescLabel;
	
	[SerializeField]
	private RoosterSymbol rooster;

	[SerializeField]
	private BooleanSwitcher typeSwitch;
	
	private EntityTitanJunction selectedDefence;

	public override void Populate(TileEntity entity)
	{
		base.Populate(entity);
		changeButton.ResetOnClick(ChangeButtonClicked);
		Setup(entity.Building);
		SetUpRooster();
	}
	
	private void SetUpRooster()
	{
		if (rooster != null)
		{
			rooster.SetRoosterFormula((RoosterDelegate) GetNumNewTitans);
		}
	}
	
	private int GetNumNewTitans()
	{	
		int count = RoosterUtils.GetRoosterValue(GetRoosterType());
		int numberOfTitans = Session.Instance.Profile.Titans.FindTitansAvailable(selectedDefence.TitanFilter).Count;
		
		// For example, 7 titans pass the junction's filter and the recorded count is 5, so the
		// badge shows 2. If the available count falls below the recorded count, Max clamps the
		// badge to 0.
		return Mathf.Max(0, numberOfTitans - count);
	}
	
	private void OnEnable()
	{
		Refresh();
	}

	private void Start()
	{
		Refresh();
	}
	
	public void Setup(EntityBuilding building)
	{
		EntityTitanJunction defence = building.Entity.TitanJunction;
		// A building without a junction leaves every widget and selectedDefence as they were.
		if (defence != null)
		{
			this.selectedDefence = defence;
		
			if (typeSwitch)
			{
				typeSwitch.SetSwitch(defence.Type == BuildingType.TitanDefence);
			}
		
			// showTitan also needs a portrait widget. Without one, the placeholder shows and the
			// description is hidden even when a titan is assigned.
			bool showTitan = (defence.Titan != null) && (titanPortrait != null);
			if (noTitanSelected != null)
			{
				noTitanSelected.SetActive(!showTitan);
			}
		
			if (titanPortrait != null)
			{	
				titanPortrait.gameObject.SetActive(showTitan);
				if (showTitan)
				{
					titanPortrait.SetTemplate(defence.Titan, PortraitPanelSymbol.TitanLockedType.AsUnlocked, true);
				}
			}
		
			if (abilityDescLabel != null)
			{
				abilityDescLabel.gameObject.SetActive(showTitan);
				if (showTitan)
				{	
					
					TitanTemplate titan = defence.Titan;
					DefensiveAbilityTemplate ability = titan.defensiveAbility;
					// Name and level text are written only when the titan has a defensive ability
					// whose inner ability is set. Otherwise the description is blanked and the
					// portrait's label keeps its previous text.
					if ((ability != null) && (ability.ability != null))
					{
						// titanPortrait cannot be null here, because showTitan is true only when
						// it exists. Its level label carries the titan's name, and the level
						// number goes into abilityDescLabel.
						titanPortrait.LevelLabel.text = Lang.Tran(titan.name);
						int titanLevel = Session.Instance.Profile.Titans.GetTitanLevel(titan);
						abilityDescLabel.text = Lang.Tran("level-n", "Level", titanLevel.ToString(), "Level [Level]");
					}
					else
					{
						abilityDescLabel.text = string.Empty;
					}
				}
			}
		}
	}

	private RoosterType GetRoosterType()
	{
		// Every type other than TitanBattleTroop, including TitanDefence, uses the defence-setup
		// key.
		RoosterType result = selectedDefence.Type == BuildingType.TitanBattleTroop ? RoosterType.TitanWarSetup : RoosterType.TitanDefenceSetup;
		return result;
	}
	
	private void ChangeButtonClicked(ButtonSymbol button)
	{
		TitanBrowserSettings settings = new TitanBrowserSettings() {
				Filter = selectedDefence.TitanFilter,
				SelectedTitanId = selectedDefence.Titan == null ? null : selectedDefence.Titan.id,
				OverWriteSelecButtonText = Lang.Tran(selectedDefence.Type == BuildingType.TitanDefence ? "titan-defence-select" : "titan-roost-select"),
				BrowserDescText =  Lang.Tran(selectedDefence.Type == BuildingType.TitanDefence ? "titan-defence-browse-desc" : "titan-roost-browse-desc")
		};
		settings.CanPerformUpgrade = false;
		settings.ShowEventBonus = false;
		settings.ShowTitanTroopStats = true;
		settings.PrioritiseSpecialAbility = true;
		
		BattleSetupBrowseTitanPanel panel = BattleSetupBrowseTitanPanel.Show(settings);
		if (panel != null)
		{
			// Only defence junctions check whether the chosen titan already sits on another
			// defence. Other types assign the titan directly.
			if (selectedDefence.Type == BuildingType.TitanDefence)
			{
				panel.OnTitanSelected = delegate(TitanTemplate newTitan) { 
					var match = TitanUtils.GetTitanDefence(selectedDefence.World, newTitan);
					// A match equal to selectedDefence means the titan is already on this defence,
					// so it is reassigned without a prompt.
					if ((match != null) && (match != selectedDefence))
					{
						// Yes swaps the titan onto this defence through ChangeTitan, and No closes
						// without any change.
						BasicDialog.DialogData dialogData = new BasicDialog.DialogData("title-headline-1")
						{
							Title = Lang.Tran("prompt-titan-swap-title", "Spell Tower"),
							Headline = Lang.Tran("prompt-titan-swap-headline", "Ancient in use!"),
							Body = Lang.Tran("prompt-titan-swap", "This titan is already used on another defence. Do you wish to swap?"),
							Buttons = new Dictionary<string, System.Action>()
							{
								{ Lang.Tran("yes"), delegate() { ChangeTitan(newTitan); }},
								{ Lang.Tran("no"), delegate() { } }
							}
						};
						BasicDialog.Show(dialogData);
					}
					else
					{
						ChangeTitan(newTitan);
					}
				};
			}
			else
			{
				panel.OnTitanSelected = ChangeTitan;
			}

			// Stores how many titans the browser listed under this rooster key, so GetNumNewTitans
			// later counts only titans beyond that number.
			RoosterUtils.SetCount(GetRoosterType(), panel.Settings.Titans.Count);
		}
	}

	private void ChangeTitan(TitanTemplate newTitan)
	{
		comms.ChangeBuildingCommand.ChangeTitan(selectedDefence.Building, newTitan);

		RedrawSelection();
		Refresh();
	}

	private void RemoveButtonClicked(ButtonSymbol button)
	{
		comms.ChangeBuildingCommand.ChangeTitan(selectedDefence.Building, null);

		RedrawSelection();
		Refresh();
	}

	private void RedrawSelection()
	{
		// Deselecting and then reselecting the entity on the world's editor, when there is one,
		// runs selection again for it after the titan changed.
		var we = selectedDefence.World.FindComponent<WorldEditor>();
		if (we != null)
		{
			we.RemoveSelection(selectedDefence.Entity);
			we.Select(selectedDefence.Entity);
		}
	}
	
	private void Refresh()
	{
		// Before Setup has found a junction, only the badge is refreshed.
		if (selectedDefence != null)
		{
			Setup(selectedDefence.Building);
		}
		if (rooster != null)
		{
			rooster.Refresh();
		}
	}
}
