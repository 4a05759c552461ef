/*
 * Lists the squads deployed in a battle replay. It keeps the deploy-squad inputs, matches each to
 * the replay's squad by id and builds a Squad from it, then fills the grid with their portraits,
 * reusing the symbol list. Nothing happens when the replay or its inputs are missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvinex.wolf;
using com.torvinex.wolf.model;

public class TroopsDeployed : BaseBattleLogInfo {
	public PortraitPanelSymbol TroopDeployedPrefab;
	public SAUIGrid Grid;
	
	List<PortraitPanelSymbol> TroopSymbols = new List<PortraitPanelSymbol>();
	
	public override void Populate(BattleResultTO result, bool isAttack) {
		if (result.replay != null && result.replay.inputs != null) {
			IEnumerable<Squad> squads = result.replay.inputs.Where (i => i.type == PlayerInputTO.Type.DeploySquad).Select (i =>{
					// Inputs with no matching squad produce null and are dropped by the next
					// Where; a squad deployed twice appears twice. The query runs lazily when
					// ContentFill enumerates it.
					BattleSquadTO squad = Array.Find (result.replay.squads, s=>s.squardId == i.deploySquad.squardId);
					if (squad != null){
						return Squad.CreateFromTO (squad);
					}
					return null;
				}).Where (s => s != null);
			
			ContentFiller.ContentFill (Grid, TroopDeployedPrefab, TroopSymbols, squads, (ui, squad) => {
				ui.SetSprite (squad.Portrait);
			});
		}
	}
}
