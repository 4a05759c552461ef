/*
 * Shows on the rooster symbol the total count of all owned BattleSetupBoost boosts, counted once
 * at Start; the count is 0 when no session exists.
 */
using UnityEngine;
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class BoostSelectorButton : MonoBehaviour {
	[SerializeField] private RoosterSymbol rooster;
	
	void Start(){
		int roosterCount = 0;
		
		if (Session.Exists){
			List<OwnedBoost> boosts = Session.Instance.Profile.Inventory.FindOwnedBoosts(x => x is BattleSetupBoost);
			boosts.ForEach(x => roosterCount += x.Count);
		}
		rooster.Refresh(roosterCount);
	}
}
