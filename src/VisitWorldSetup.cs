/*
 * Sets up a peaceful visit to another player's village. The given profile is copied onto the
 * defender slot, which also becomes the user player, and villagers are added to the world. Exit
 * leaves through ExitOverride when one is set and otherwise through the scene manager. CopyTo
 * carries that override to a copied setup.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;

public class VisitWorldSetup : WorldSetup {
	public Action ExitOverride;
	
	public VisitWorldSetup (VillageLayout layout, PlayerProfile profile) : base (layout)
	{
		Factory = typeof(BattleEntityFactory);
		WorldSession = typeof(VisitWorldSession);
		
		UserPlayer = Defender;
		UserPlayer.Clide = profile.Clide;
		UserPlayer.Name = profile.Name;
		UserPlayer.Profile = profile;
	}
	
	public override WorldType GetWorldType ()
	{
		return WorldType.VisitWorldType;
	}
	
	public override BattleType GetBattleType() {
		return BattleType.BTUnknown;
	}
	
	public override void AttachWorldComponents (TileWorld world)
	{
		base.AttachWorldComponents (world);
		
		world.Add (new VillagersController ());
	}
	
	public override void CopyTo (WorldSetup target)
	{
		base.CopyTo (target);
		
		if (target is VisitWorldSetup) {
			VisitWorldSetup visitTarget = target as VisitWorldSetup;
			
			visitTarget.ExitOverride = ExitOverride;
		}
	}
	
	public void Exit ()
	{
		if (ExitOverride == null) {
			Session.Instance.Scenes.GoToHomeOrLastAttack ();
		
		} else {
			ExitOverride ();
		}
	}
}
