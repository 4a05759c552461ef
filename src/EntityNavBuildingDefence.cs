using UnityEngine;
using System.Collections.Generic;
using Kampai.Util;

// Behaviour for a building that can defend itself against enemy attacks.
// When a building finds an enemy inside its range, it sets the enemy as its target.
public class EntityNavBuildingDefence : EntityNavigation
{
	private DefenceSearchSequencer sequencer;
	
	public EntityNavBuildingDefence()
	{
	}
	
	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);

		// In peaceful worlds the building is locked busy and never registers with the search
		// sequencer.
		if (World.Setup.IsPeaceful)
		{
			Status.AddBusyLocker(this);
		}
		else
		{
			// One sequencer is shared by all defences in the world, so each building only searches
			// on its own ticks.
			sequencer = World.FindComponent<DefenceSearchSequencer>();
			if (sequencer == null)
			{
				sequencer = new DefenceSearchSequencer();
				World.Add(sequencer);
			}
			
			sequencer.Register(entity);
		}
	}

	// Remove sequencer
	public override void OnRemoved()
	{
		base.OnRemoved();
		
		if (sequencer != null)
		{
			sequencer.UnRegister(entity);
		}
	}

	public override void Tick(float deltaTime)
	{
		// The sequencer is only created outside peaceful worlds, and peaceful buildings are held
		// busy so they return here before using it.
		if (Busy || Abilities.PrimaryAbility == null)
		{
			return;
		}
		
		base.Tick(deltaTime);
		
		if (World.Owners.GetEnemyEntitiesCount(AssumedOwner) > 0) // only attempt an attack if there is an enemy
		{
			TileEntity currentTarget = TargetEntity;
			
			if (sequencer.CanSearch(entity))
			{
				// We need to find a target if we don't have one or if it's too far away.
				if (currentTarget == null || !currentTarget.Targetable
				    || !Abilities.IsTargetInRangeForAbility(currentTarget, Abilities.PrimaryAbility))
				{
					FindAndSetTarget();
				}
			}
		}
	}
	
	public override void RefreshTarget()
	{
		base.RefreshTarget();
		
		TileEntity currentTarget = TargetEntity;
		
		string[] pref = PrimaryPreferences;
		
		// Only retargets when the current target lacks a preferred tag, and only switches to a
		// target that has one.
		if (currentTarget != null && pref != null && pref.Length > 0 && !currentTarget.HasAnyTag(pref))
		{
			// Get an alternative target if we don't already have one
			TileEntity alt = FindBestTarget();
			
			// Get the new target if it's higher priority than the old target
			if (alt != null && alt.HasAnyTag(pref))
			{
				SetTargetEntity(alt);
			}
		}
	}
	
	protected void FindAndSetTarget()
	{
		TileEntity target = FindBestTarget();
		
		SetTargetEntity(target);
	}
	
	protected TileEntity FindBestTarget()
	{
		AbilityTemplate ability = Abilities.PrimaryAbility;

		float minRange = ability.range != null ? ability.range.min : 0;
		float maxRange = Abilities.GetMaxRange(ability);
		
		string[] preferences = PrimaryPreferences;
		bool hasPreference = preferences != null && preferences.Length > 0;
		
		TileEntity bestEntity = null;
		float bestDistance = float.MaxValue;
		
		Tiles.ForEachEntityInRange(CenterPosition, minRange, maxRange, delegate (TileEntity other , float distance)
		{		
			float threat = other.Status.Threat;
			if (threat == 0) // if there is a 0 threat then that object is not a valid target
			{
				return true;
			}
			
			// Filter by castable
			if (!entity.Abilities.CanCastToTarget(other, ability))
			{
				return true;
			}
			
			float distanceToUse = distance;
			
			// If we have no preference all entities will treat threat the same
			distanceToUse -= threat * 0.25f;
			
			if (hasPreference && TargetMatchesPreference(other, preferences))
			{
				// A 100 unit bonus makes any preferred target in range beat every non-preferred
				// one.
				distanceToUse -= 100f;
			}
			
			// We found a better target
			if (distanceToUse < bestDistance)
			{
				bestEntity = other;
				bestDistance = distanceToUse;
			}
					
			return true;
		}, true);
		
		Tiles.SearchedEntity();
		
		return bestEntity;
	}
	
	/// <summary>
	/// Staggers target searches across the registered defences so only a few search on any given
	/// tick.
	/// </summary>
	public class DefenceSearchSequencer : TileWorldComponent
	{
		private List<TileEntity> list = new List<TileEntity>();

		private const int MAX_SEARCH_EACH_TICK = 2;

		// Allows more than one unit to search per frame.
		// e.g. If set to 0.5, each time a unit searches, the next two units have permission to search.
		private const float SEARCH_SPREAD = 0.5f;

		public void Register(TileEntity def)
		{
			list.Add(def);
		}
		
		public void UnRegister(TileEntity def)
		{
			list.Remove(def);
		}
		
		public bool CanSearch(TileEntity def)
		{
			int count = list.Count;
			if (count == 0)
			{
				return true;
			}
			
			int index = list.IndexOf(def);
			if (index < 0)
			{
				return true;
			}
			
			// With a spread of 0.5 the defences at positions 2k and 2k+1 search together, e.g.
			// with 6 registered, tick 4 lets positions 4 and 5 search.
			int ind = (int)World.TickNumber % list.Count;

			return Mathf.FloorToInt(ind * SEARCH_SPREAD) == Mathf.FloorToInt(index * SEARCH_SPREAD);
		}
	}
}
