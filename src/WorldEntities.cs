/*
 * Owns the world's tile entities: it ticks them, drops removed ones, and offers filtered iteration
 * over buildings and targetable entities. Buildings added outside the tile range are remembered.
 * Once initial entities are populated, or a sync is requested, they are moved to free space and
 * the moves are queued as one edit command. It also keeps the village's relic building matched to
 * the alliance's active relic by queuing sell and build commands. A pending counter blocks new
 * relic syncs until those commands call back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using comms;
using UnityEngine;

public class WorldEntities : TileWorldComponent
{
	public delegate bool ForEachBuildingDelegate(EntityBuilding building);

	public delegate bool ForEachEntityDelegate(TileEntity entity);

	public readonly List<TileEntity> Entities = new List<TileEntity>();

	private List<TileEntity> invalidBuildings = new List<TileEntity>();

	public Action<TileEntity> Added;

	private List<MoveBuildingTO> validatedBuildings = new List<MoveBuildingTO>();

	/// <summary>
	/// The number of queued relic commands whose callbacks have not yet run. Any nonzero value
	/// makes SyncRelicBuilding return early.
	/// </summary>
	private int relicSyncCommandPending;

	/// <summary>
	/// Walks backwards so RemoveAt does not shift entries not yet visited. Removed entities get
	/// OnRemoved after leaving the list and are not ticked. Entities appended during the walk wait
	/// until the next tick.
	/// </summary>
	public override void Tick(float deltaTime)
	{
		int index = Entities.Count - 1;
		while (index >= 0)
		{
			TileEntity tileEntity = Entities[index];
			if (tileEntity.IsRemoved)
			{
				Entities.RemoveAt(index);
				tileEntity.OnRemoved();
			}
			else
			{
				tileEntity.Tick(deltaTime);
			}
			index--;
		}
	}

	public void Add(TileEntity entity)
	{
		Entities.Add(entity);
		entity.SetParent(base.World);
		// The position is checked at add time. Failures are kept and rechecked later, because a
		// building may be repositioned before validation.
		if (entity.Template is BuildingTemplate && !IsValidBuildingPosition(entity))
		{
			invalidBuildings.Add(entity);
		}
		if (Added != null)
		{
			Added(entity);
		}
	}

	/// <summary>
	/// Visits in reverse order. A callback returning false stops the walk.
	/// </summary>
	public void ForEachTargetableBuilding(ForEachBuildingDelegate callback)
	{
		for (int index = Entities.Count - 1; index >= 0; index--)
		{
			EntityBuilding building = Entities[index].Building;
			if (building != null && building.Entity.Targetable && !callback(building))
			{
				break;
			}
		}
	}

	public void ForEachBuilding(ForEachBuildingDelegate callback)
	{
		for (int index = Entities.Count - 1; index >= 0; index--)
		{
			EntityBuilding building = Entities[index].Building;
			if (building != null && !callback(building))
			{
				break;
			}
		}
	}

	public int CountBuildings(BuildingSelector selector)
	{
		return Entities.Count((TileEntity e) => e.Matches(selector));
	}

	public TileEntity FindCastle()
	{
		return Entities.Find((TileEntity e) => e.Template.tags.Contains("castle"));
	}

	/// <summary>
	/// Only targetable entities reach the callback.
	/// </summary>
	public void ForEachEntity(ForEachEntityDelegate callback)
	{
		for (int index = Entities.Count - 1; index >= 0; index--)
		{
			TileEntity entity = Entities[index];
			if (entity.Targetable && !callback(entity))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Yields lazily in list order, so the Entities list must not be changed while this is
	/// enumerated.
	/// </summary>
	public IEnumerable<EntityBuilding> IterateBuildings()
	{
		foreach (TileEntity entity in Entities)
		{
			EntityBuilding building = entity.Building;
			if (building != null)
			{
				yield return building;
			}
		}
	}

	public override void InitialEntitiesPopulated()
	{
		base.InitialEntitiesPopulated();
		ValidateBuildingPositions();
	}

	/// <summary>
	/// Uses the center position truncated to integer tile coordinates.
	/// </summary>
	private bool IsValidBuildingPosition(TileEntity entity)
	{
		Vector3 centerPosition = entity.CenterPosition;
		return base.Tiles.InRange((int)centerPosition.x, (int)centerPosition.y);
	}

	private void ValidateBuildingPositions()
	{
		foreach (TileEntity invalidBuilding in invalidBuildings)
		{
			if (IsValidBuildingPosition(invalidBuilding))
			{
				continue;
			}
			EntityPosition position = invalidBuilding.Position;
			TilePosition tile = position.Tile;
			MoveBuildingTO moveBuildingTO = new MoveBuildingTO
			{
				id = invalidBuilding.Uid,
				previousX = tile.x,
				previousY = tile.y
			};
			// The search starts at (Width/4, Width/4), using Width for both axes. For example,
			// Width 40 starts at (10, 10).
			TilePosition tilePosition = TileWorldUtils.FindFreeSpaceToFit(base.World, new TilePosition(base.Setup.Width / 4, base.Setup.Width / 4), new Vector2(position.TileWidth, position.TileHeight));
			Logger.WarnCh("tileworld", "Found invalid building : " + invalidBuilding + "... Moved to: " + tilePosition);
			// A negative result means no space was found, so the building stays where it is and no
			// move is recorded.
			if (tilePosition.x >= 0 && tilePosition.y >= 0)
			{
				moveBuildingTO.newX = tilePosition.x;
				moveBuildingTO.newY = tilePosition.y;
				validatedBuildings.Add(moveBuildingTO);
				position.SetTopLeftPosition(tilePosition.x, tilePosition.y);
			}
		}
		// Cleared even after failed moves, so those are not retried.
		invalidBuildings.Clear();
	}

	/// <summary>
	/// Moves are already applied locally, then sent once as one command and cleared so they are not
	/// resent.
	/// </summary>
	public void SyncValidatedBuildings()
	{
		ValidateBuildingPositions();
		if (validatedBuildings.Count > 0)
		{
			EditVillageCommand.CreateAndEnqueue(validatedBuildings);
			validatedBuildings.Clear();
		}
	}

	/// <summary>
	/// If the village holds a different relic building, it is sold and the right one is placed near
	/// the screen center. With no active relic, any relic building is sold. One call can queue both
	/// a sell and a build, raising the counter to 2.
	/// </summary>
	public void SyncRelicBuilding(Alliance alliance)
	{
		if (relicSyncCommandPending > 0)
		{
			return;
		}
		TileEntity activeRelicBuildingInVillage = Entities.Find((TileEntity x) => x.TemplateAsBuilding != null && x.TemplateAsBuilding.type == BuildingType.RelicBuilding);
		RelicData activeRelic = RelicUtils.GetActiveRelic(alliance);
		BuildingTemplate buildingTemplate = ((activeRelic == null) ? null : activeRelic.building);
		if (buildingTemplate != null)
		{
			if (activeRelicBuildingInVillage != null && activeRelicBuildingInVillage.TemplateAsBuilding.id != buildingTemplate.id)
			{
				relicSyncCommandPending++;
				SellBuildingCommand.CreateAndEnqueue(activeRelicBuildingInVillage.Building, activeRelicBuildingInVillage.TemplateAsBuilding, delegate
				{
					relicSyncCommandPending--;
				});
				activeRelicBuildingInVillage = null;
			}
			if (activeRelicBuildingInVillage == null)
			{
				Vector3 groundPointFromScreenCenter = WorldView.Current.GetGroundPointFromScreenCenter();
				TilePosition tilePosition = TileWorldUtils.FindFreeSpaceToFit(base.World, groundPointFromScreenCenter, buildingTemplate);
				if (tilePosition.x >= 0 && tilePosition.y >= 0)
				{
					relicSyncCommandPending++;
					StartBuildingCommand.CreateAndEnqueue(buildingTemplate, tilePosition, false, delegate
					{
						relicSyncCommandPending--;
					});
				}
			}
		}
		else if (activeRelicBuildingInVillage != null)
		{
			relicSyncCommandPending++;
			SellBuildingCommand.CreateAndEnqueue(activeRelicBuildingInVillage.Building, activeRelicBuildingInVillage.TemplateAsBuilding, delegate
			{
				relicSyncCommandPending--;
			});
		}
	}
}
