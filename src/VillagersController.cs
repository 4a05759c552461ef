/*
 * Fills the defensive owner's buildings with villager units once the initial entities exist.
 * Villagers are tied to buildings at least three tiles wide, builders come with pets when a pet
 * template exists, and miners go to producing buildings. Builders without valid work are sent to
 * buildings under construction, both at start and whenever the owner starts an upgrade. Each
 * banner-providing building also gets a squad yard for the current battle setup. Nearby villagers
 * and builders can be knocked over. Every spawn goes through Create, which caps units per troop
 * view.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

public class VillagersController: TileWorldComponent
{
	private List<VillagerPathNode> _entryNodes;
	private readonly List<VillageTravelerNav> villagers = new List<VillageTravelerNav>();
	private readonly List<VillageBuilderNav> builders = new List<VillageBuilderNav>();

	/// <summary>
	/// Counts units spawned so far for each troop view; Create checks it against the view's canvas
	/// cap.
	/// </summary>
	private readonly Dictionary<TroopView, int> troopViewCount = new Dictionary<TroopView, int>();

	public override void InitialEntitiesPopulated()
	{
		// Without villager config, or with troop display off, nothing is spawned and no events are
		// subscribed.
		if (Config.Shared.villagerConfig == null)
		{
			return;
		}
		if (!GameFeatures.Instance.Display_Troops)
		{
			return;
		}

		var owner = World.DefensiveOwner;
		owner.OwnedBuildingStartUpgrade += HandleOwnedBuildingStartConstruction;

		var profile = World.DefensiveOwner.PlayerInfo.Profile;
		// Miners are spawned only when a profile exists and its tutorial is finished.
		ProcessEntities((profile != null) && profile.Info.TutorialFinished);

		if (profile != null)
		{
			profile.Troops.BattleSetupChanged += HandleBattleSetupChanged;
			HandleBattleSetupChanged();
		}
	}

	private void HandleBattleSetupChanged()
	{
		var profile = World.DefensiveOwner.PlayerInfo.Profile;
		var squads = profile.Troops.BattleSetup.squads;
		// Banner buildings take consecutive squad indices in the order ForEachTargetableBuilding
		// visits them, and an existing squad yard is reused.
		var squadIndex = 0;

		World.Entities.ForEachTargetableBuilding(building =>
		{
			if (building.ProvidesBanner != null)
			{
				var squadYard = building.Entity.FindComponent<CanvasSquadYard>();
				if (squadYard == null)
				{
					squadYard = new CanvasSquadYard();
					building.Entity.AddComponent(squadYard);
				}
				squadYard.SetSquad(squads, squadIndex);
				++squadIndex;
			}
			return true;
		});
	}

	private void ProcessEntities(bool spawnNonVillagers)
	{
		var villagerTemplate = Config.Shared.villagerConfig.basicVillager;
		if (villagerTemplate == null)
		{
			return;
		}

		var villagerConfig = Config.Shared.villagerConfig;
		var buildingToVillagerRatio = villagerConfig.villagerToBuildingRatio;
		if (buildingToVillagerRatio <= 0)
		{
			return;
		}

		var villagerRatio = 0f;
		var maxVillagersLeft = WolfDevice.IsLowPerformance ? villagerConfig.maxVillagersLowLod : villagerConfig.maxVillagersHighLod;
		var maxMinersLeft = WolfDevice.IsLowPerformance ? 1 : 5;

		World.Entities.ForEachTargetableBuilding(building =>
		{
			if (building.Position.TileWidth >= 3 && maxVillagersLeft > 0)
			{
				// The ratio builds up for each building at least three tiles wide. With 0.4, the
				// third such building reaches 1.2, spawns a villager and keeps 0.2, so about two
				// villagers come for every five buildings until the cap runs out.
				villagerRatio += buildingToVillagerRatio;
				if(villagerRatio >= 1f)
				{
					villagerRatio -= 1f;
					var sourcePosition = building.Position;
					var villager = Create(villagerTemplate,
						sourcePosition.Center.x + sourcePosition.TileWidth * 0.5f,
						sourcePosition.Center.y);
					if (villager != null)
					{
						var nav = new VillageTravelerNav(this, building.Entity);
						villager.AddComponent(nav);
						villagers.Add(nav);
					}
					--maxVillagersLeft;
				}
			}

			for (uint i = 0, count = building.TemplateAsBuilding.providesBuilder; i < count; i++)
			{
				SpawnBuilder(building);
			}

			if (building.TemplateAsBuilding.productionResourcePerSec > 0 && spawnNonVillagers && maxMinersLeft > 0)
			{
				maxMinersLeft--;
				SpawnMiner(building);
			}

			if (building.WorkInProgress)
			{
				AssignUnoccupiedBuilder(building);
			}
			return true;
		});
	}

	private void HandleOwnedBuildingStartConstruction(EntityBuilding building)
	{
		for (uint i = 0, count = building.TemplateAsBuilding.providesBuilder; i < count; i++)
		{
			SpawnBuilder(building);
		}

		// Only constructions with more than ten seconds left get builders assigned.
		if (building.GetTimeRemainingToFinish().TotalSeconds > 10)
		{
			for (uint i = 0, count = building.TemplateAsBuilding.requiresBuilder; i < count; i++)
			{
				AssignUnoccupiedBuilder(building);
			}
		}
	}

	private void SpawnBuilder(EntityBuilding sourceBuilding)
	{
		var builderTemplate = Config.Shared.villagerConfig.builderVillager;
		if (builderTemplate == null)
		{
			return;
		}

		var sourcePosition = sourceBuilding.Position;
		var te = Create(builderTemplate,
			sourcePosition.Center.x + sourcePosition.TileWidth * 0.45f,
			sourcePosition.Center.y);
		if (te == null)
		{
			return;
		}

		var nav = new VillageBuilderNav(sourceBuilding);
		te.AddComponent(nav);
		builders.Add(nav);

		var petTemplate = Config.Shared.villagerConfig.petVillager;
		if (petTemplate == null)
		{
			return;
		}

		var rand = World.UnSyncedRandom;

		// The pet is placed at a random offset of about two units on each axis from the builder,
		// drawn from UnSyncedRandom.
		var vectorRandRange = 2;
		var vectorRand = te.CenterPosition + new Vector3(rand.Range(-vectorRandRange, vectorRandRange), rand.Range(-vectorRandRange, vectorRandRange), 0);

		te = Create(petTemplate, vectorRand.x, vectorRand.y);
		if (te != null)
		{
			var petNav = new VillagerPetNav();
			te.AddComponent(petNav);

			nav.Pet = petNav;
		}
	}

	private void SpawnMiner(EntityBuilding sourceBuilding)
	{
		var minerTemplate = Config.Shared.villagerConfig.minerVillager;
		if (minerTemplate == null)
		{
			return;
		}

		var sourcePosition = sourceBuilding.Position;
		var te = Create(minerTemplate, sourcePosition.Center.x + sourcePosition.TileWidth * 0.45f, sourcePosition.Center.y);
		if (te != null)
		{
			var nav = new VillageMinerNav(sourceBuilding);
			te.AddComponent(nav);
		}
	}

	private void AssignUnoccupiedBuilder(EntityBuilding target)
	{
		// Every builder without valid work is given this target, not just one; repeated calls for
		// requiresBuilder only matter if builders still lack valid work afterwards.
		for (int i = 0, count = builders.Count; i < count; i++)
		{
			var builder = builders[i];
			if (builder.HasValidWork() == false)
			{
				builders[i].SetWork(target);
			}
		}
	}

	private TileEntity Create(TroopTemplate villagerTemplate, float x, float y)
	{
		var view = villagerTemplate.view;
		if (view != null && view.maxInHomeCanvas.Length > 0)
		{
			// Cap index 0 applies on high LOD and index 1 otherwise, clamped to the array.
			var maxInCanvas = view.maxInHomeCanvas.ElementAtClamped(WolfDevice.GeneralLOD == ELODLevel.High ? 0 : 1);

			var count = 0;
			if (!troopViewCount.TryGetValue(view, out count))
			{
				troopViewCount.Add(view, 0);
			}
			if (count >= maxInCanvas)
			{
				//For some weird reason this was the fastest way of making sure we dont have bazillions of e.g. fat troops in a canvas. Just refuse to spawn them.
				return null;
			}
			// The count rises before World.Factory.Add is called.
			troopViewCount[view]++;
		}

		return World.Factory.Add(villagerTemplate, World.DefensiveOwner, 0, x, y, 0);
	}

	public List<VillagerPathNode> GetAllForestEntryNodes()
	{
		// Entry nodes are collected from the config on the first call, and the same list is
		// returned after that.
		if (_entryNodes == null)
		{
			_entryNodes = new List<VillagerPathNode>();
			foreach (var pathNode in Config.Shared.villagerPaths)
			{
				if (pathNode.entry)
				{
					_entryNodes.Add(pathNode);
				}
			}
		}
		return _entryNodes;
	}

	public void KnockOverVillagersNear(Vector3 position)
	{
		foreach (var villager in villagers)
		{
			var diff = villager.CenterPosition - position;
			// A squared distance under 15 means within about 3.87 units, and the push points away
			// from the position with a length of 4. Miners and pets are not tracked here, so they
			// are never knocked over.
			if (diff.sqrMagnitude < 15)
			{
				villager.Entity.Effects.AddEffect(new FallOverEffect(diff.normalized * 4));
			}
		}
		foreach (var villager in builders)
		{
			var diff = villager.CenterPosition - position;
			if (diff.sqrMagnitude < 15)
			{
				villager.Entity.Effects.AddEffect(new FallOverEffect(diff.normalized * 4));
			}
		}
	}
}
