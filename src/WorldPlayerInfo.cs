/*
 * Holds one side's identity in a world: its index, colour, profile, Clide, alliance and perks.
 * SetProfile copies these from a profile, keeping the old Name when the profile's name is empty.
 * Without a profile, Perks is still built from null ids instead of being left null.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;

public class WorldPlayerInfo {
	public string Name = string.Empty;
	public int Index;
	public Color Color;
	public PlayerProfile Profile;
	public string Clide;
	public Alliance Alliance;
	public PerksCollection Perks;
	
	public WorldPlayerInfo (int index, PlayerProfile profile)
	{
		Index = index;
		
		if (profile != null) {
			SetProfile (profile);
		} else {
			Perks = new PerksCollection (null);
		}
	}
	
	public void SetProfile (PlayerProfile profile)
	{
		Profile = profile;
		
		if (!String.IsNullOrEmpty (profile.Name)) {
			Name = profile.Name;
		}
		
		Clide = profile.Clide;
		Alliance = profile.Alliance;
		Perks = profile.Perks;
	}
}
