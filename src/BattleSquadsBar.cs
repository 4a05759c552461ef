/*
 * Keeps a column of deploy buttons for the attacker's squads that are idle or commandable, and
 * rebuilds it whenever the given squads change. Buttons are stacked upward from ButtonOffset, each
 * taking ButtonSize.y times its StackPercent, and this layout is redone every frame. When a layout
 * reaches StackThreshold and the world config allows it, the bar switches into stacking mode and
 * rebuilds, merging squads that share a portal troop and idle count into one button. The same
 * change also asks WorldView to initialize the battle while the director's stage is none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using UnityEngine;
using com.torvinex.wolf.config;

using ServerData = com.torvinex.wolf.model;

public class BattleSquadsBar : MonoBehaviour {
	private bool invalidated = true;
	/// <summary>
	/// Kept apart from invalidated because it waits until the director's stage is none and a
	/// WorldView exists.
	/// </summary>
	private bool invalidatedModel = true;
	
	public DeployTroopButton ButtonPrefab;
	
	public Vector2 ButtonSize;
	public Vector2 ButtonOffset;
	
	public float StackThreshold;
	
	private bool shouldStackTroops;
	
	private TileWorld world;
	
	public event Action<BattleDeployButton, bool> ButtonPressed;
	
	private List<BattleDeployButton> buttons = new List<BattleDeployButton>();

	private void Start() {
		shouldStackTroops = false;
		
		world = TileWorld.Primary;
		WorldAttackerState attackerState = world.AttackerState;
		
		attackerState.SquadsGivenChanged += HandleSquadsGivenChanged;
		
		Populate();
	}
	
	private void OnDestroy() {
		if(world != null) {
			world.AttackerState.SquadsGivenChanged -= HandleSquadsGivenChanged;
		}
	}
	
	private void HandleSquadsGivenChanged() {
		invalidated = true;
		invalidatedModel = true;
	}
	
	private void Update() {
		if(invalidated) {
			Populate();
		}
		
		if (invalidatedModel && world.FindComponent<BattleDirector>().Stage == BattleDirectorStage.none && WorldView.Current)
		{
			WorldView.Current.InitBattle();
			invalidatedModel = false;
		}

		UpdatePositions();
	}
	
	private void Populate() {
		invalidated = false;
		
		var troops = world.AttackerState.SquadsGiven.FindAll((Squad s) => s.State == SquadState.Idle || s.IsCommandable());
		int spawnOrderIndex = 0;
		
		// Old buttons are kept until the new set has been laid out, then destroyed.
		var migratedButtons = new List<BattleDeployButton>(buttons);
		
		buttons.Clear();
		
		foreach(var troop in troops) {
			DeployTroopButton existingButton = null;
			
			// In stacking mode, a squad joins an existing button whose active squad has the same
			// PortalTroop and the same number of idle troops; spawnOrderIndex still advances for
			// every squad.
			if(shouldStackTroops) {
				existingButton = (DeployTroopButton)buttons.Find(
					(BattleDeployButton loopButton) => {
						Squad troop1 = troop;
						
						if(troop1 != null && troop1.PortalTroop != null) {
							DeployTroopButton deployButton = loopButton as DeployTroopButton;
							
							if(deployButton != null && deployButton.ActiveTroopSquad != null) {
								var troop2 = deployButton.ActiveTroopSquad;
								
								if(troop2 != null && troop2.PortalTroop != null) {
									return troop1.PortalTroop == troop2.PortalTroop && troop1.GetNumTroops(TroopState.Idle) == troop2.GetNumTroops(TroopState.Idle);
								}
							}
						}
						
						return false;
					}
				);
			}
			
			if(existingButton == null) {
				existingButton = CreateBtn(ButtonPrefab) as DeployTroopButton;
				existingButton.SwapWithPrefabRequest = HandleSwapWithPrefabRequest;
				buttons.Add(existingButton);
				existingButton.SetSquad(troop, spawnOrderIndex ++);
			} else {
				existingButton.AddSquad(troop, spawnOrderIndex ++);
			}
		}
		
		bool noStack = UpdatePositions();
		
		migratedButtons.ForEach(b => {
			if(b) {
				GameObject.Destroy(b.gameObject);
			}
		});
		
		// A layout at or above the threshold turns on stacking mode and schedules another Populate
		// for the next Update; only Start sets the mode back to false.
		if(!noStack && !shouldStackTroops && Config.WorldConfig.stackDeployTroopButtons) {
			shouldStackTroops = true;
			invalidated = true;
		}
	}
	
	private BattleDeployButton CreateBtn(BattleDeployButton prefab) {
		var newButton = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<BattleDeployButton>();
		newButton.OnPress = OnDeployButtonPress;
		return newButton;
	}
	
	private bool UpdatePositions() {
		float stackProgress = 0;
		
		foreach(var b in buttons) {
			if(!b) {
				continue;
			}
			
			// StackPercent values 1, 1 and 0.5 place buttons at ButtonOffset.y, +ButtonSize.y and
			// +2×ButtonSize.y, for a total of 2.5 to compare with StackThreshold; the method
			// returns true when the total stays below it.
			b.transform.localPosition = new Vector3(ButtonOffset.x, ButtonOffset.y + ButtonSize.y * stackProgress);
			
			stackProgress += b.StackPercent;
		}
		
		if(stackProgress >= StackThreshold) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Builds a button from another prefab at from's index, replacing it or inserting before it,
	/// and lays the column out again; returns null when from is not in the list.
	/// </summary>
	private BattleDeployButton HandleSwapWithPrefabRequest(BattleDeployButton from, BattleDeployButton toPrefab, bool replace) {
		BattleDeployButton migratedButton = null;
		int buttonIndex = buttons.IndexOf(from);
		
		if(buttonIndex >= 0) {
			migratedButton = CreateBtn(toPrefab);
			
			if(replace) {
				buttons[buttonIndex] = migratedButton;
			} else {
				buttons.Insert(buttonIndex, migratedButton);
			}
			
			UpdatePositions();
		}
		
		return migratedButton;
	}
	
	private void OnDeployButtonPress(BattleDeployButton btn, bool pressed) {
		if(ButtonPressed != null) {
			ButtonPressed(btn, pressed);
		}
	}
}
