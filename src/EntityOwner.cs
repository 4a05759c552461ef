/*
 * Tracks one player's entities in a world and derives totals from its buildings: castle, builders,
 * builders in use and gold storage. Adding or removing an entity, finishing a building and
 * starting an upgrade all recompute the gold storage cap, and GoldStorageCapChanged is raised only
 * when the total differs from the cached one. The other On methods only forward to their events.
 * The owner also keeps coroutine tasks, which TickTasks advances and drops once their Tick reports
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// One side of a world: the entities a player owns, what their buildings add up to (castle,
/// builders, storage) and events about them.
/// </summary>
public class EntityOwner
{
    public readonly TileWorld World;
    public readonly WorldPlayerInfo PlayerInfo;
    public readonly List<TileEntity> Entities = new List<TileEntity>();

    private readonly List<TileTask> tasks = new List<TileTask>();
    /// <summary>
    /// Total from the last check; starting at -1 means the first check with a zero or positive
    /// total raises GoldStorageCapChanged.
    /// </summary>
    private int goldStorageCap = -1;

    public event Action<EntityBuilding> OwnedBuildingFinished;
    public event Action<EntityBuilding> OwnedBuildingStartUpgrade;
    public event Action GoldStorageCapChanged;
    public event Action<ResourceType, int> ResourceGained;
    public event Action<EntitySquadController, TileEntity> TroopDeployed;
    public event Action<EntityStatus, float, float> EntityMaxHealthBuffed;

    public EntityOwner(TileWorld world, WorldPlayerInfo playerInfo)
    {
        World = world;
        PlayerInfo = playerInfo;
    }

    public int Index
    {
        get { return PlayerInfo.Index; }
    }

    public bool IsUserPlayer()
    {
        return World.Setup.UserPlayer == PlayerInfo;
    }

    public bool IsFriendly(EntityOwner other)
    {
        // Owners count as friendly when their player indices match; a null owner is never
        // friendly, so IsEnemy treats a target without an assumed owner as an enemy.
        return other != null && other.Index == Index;
    }

    public bool IsEnemy(TileEntity target)
    {
        return target != null && !IsFriendly(target.AssumedOwner);
    }

    public TileEntity Castle
    {
        // Matches by building type or by a "castle" tag and returns the first live match in
        // Entities order.
        get { return Entities.Find(e => !e.IsRemoved && e.TemplateAsBuilding != null && (e.TemplateAsBuilding.type == BuildingType.Castle || Array.IndexOf(e.Template.tags, "castle") >= 0)); }
    }

    public int CastleLevel
    {
        get
        {
            TileEntity castle = Castle;
            // With no castle the level is 0.
            return castle != null ? castle.Building.EffectiveLevel : 0;
        }
    }

    public TileEntity TitanBattleRoost
    {
        get { return Entities.Find(e => !e.IsRemoved && e.TemplateAsBuilding != null && e.TemplateAsBuilding.type == BuildingType.TitanBattleTroop); }
    }

    public int NumBuilders
    {
        get
        {
            int n = 0;
            // Sums providesBuilder over counted buildings; for example, two buildings providing 1
            // each give 2.
            ForEachBuilding(b => n += (int)b.TemplateAsBuilding.providesBuilder);
            return n;
        }
    }

    public int NumBuildersInUse
    {
        get
        {
            int n = 0;
            // Only buildings with work in progress add their requiresBuilder.
            ForEachBuilding(b => n += b.WorkInProgress ? (int)b.TemplateAsBuilding.requiresBuilder : 0);
            return n;
        }
    }

    /// <summary>Gold the owner's finished buildings can store.</summary>
    public int GoldStorageCap
    {
        get
        {
            int n = 0;
            // Buildings still being built add nothing; for example, a finished 1000 storage plus
            // one under construction gives 1000.
            ForEachBuilding(b => n += b.BeingBuilt ? 0 : b.TemplateAsBuilding.goldStorage);
            return n;
        }
    }

    private void ForEachBuilding(Action<EntityBuilding> action)
    {
        for (int i = 0; i < Entities.Count; i++)
        {
            EntityBuilding building = Entities[i].Building;
            // Skips entities without a building, removed entities and placement placeholders, so a
            // building only shown for placing adds to no total.
            if (building != null && !Entities[i].IsRemoved && (Entities[i].Selectable == null || !Entities[i].Selectable.Placeholder))
            {
                action(building);
            }
        }
    }

    public CommandableEntity FindCommandable(string commandTag)
    {
        foreach (TileEntity e in Entities)
        {
            if (e.IsRemoved)
            {
                continue;
            }
            foreach (EntityComponent c in e.Components)
            {
                CommandableEntity commandable = c as CommandableEntity;
                // Returns the first match in entity order, then component order, or null when
                // nothing matches.
                if (commandable != null && commandable.CommandTag == commandTag)
                {
                    return commandable;
                }
            }
        }
        return null;
    }

    public void OnOwnedEntityAdded(TileEntity entity)
    {
        Entities.Add(entity);
        CheckGoldStorageCap();
    }

    public void OnOwnedEntityRemoved(TileEntity entity)
    {
        Entities.Remove(entity);
        CheckGoldStorageCap();
    }

    public void OnResourceGained(ResourceType type, int delta)
    {
        if (ResourceGained != null)
        {
            ResourceGained(type, delta);
        }
    }

    public void OnBuildingFinished(EntityBuilding building)
    {
        // The cap is rechecked before listeners are told, so GoldStorageCapChanged fires ahead of
        // OwnedBuildingFinished.
        CheckGoldStorageCap();
        if (OwnedBuildingFinished != null)
        {
            OwnedBuildingFinished(building);
        }
    }

    public void OnBuildingStartUpgrade(EntityBuilding building)
    {
        CheckGoldStorageCap();
        if (OwnedBuildingStartUpgrade != null)
        {
            OwnedBuildingStartUpgrade(building);
        }
    }

    public void OnTroopDeployed(EntitySquadController squad, TileEntity troop)
    {
        if (TroopDeployed != null)
        {
            TroopDeployed(squad, troop);
        }
    }

    public void OnEntityMaxHealthBuffed(EntityStatus status, float from, float to)
    {
        if (EntityMaxHealthBuffed != null)
        {
            EntityMaxHealthBuffed(status, from, to);
        }
    }

    private void CheckGoldStorageCap()
    {
        int cap = GoldStorageCap;
        // Listeners are told only when the total actually changed, not on every recheck.
        if (cap != goldStorageCap)
        {
            goldStorageCap = cap;
            if (GoldStorageCapChanged != null)
            {
                GoldStorageCapChanged();
            }
        }
    }

    /// <summary>Runs a task on the world tick that outlives any single entity.</summary>
    public TileTask StartTask(IEnumerator enumerator)
    {
        TileTask task = new TileTask(World, enumerator);
        // The task advances only while something calls TickTasks.
        tasks.Add(task);
        return task;
    }

    public void TickTasks()
    {
        // Walking backwards lets RemoveAt drop finished tasks without skipping others. Tasks
        // started during a tick sit past the index and first run on the next call; the bounds
        // check covers the list having shrunk mid-loop.
        for (int i = tasks.Count - 1; i >= 0; i--)
        {
            if (i < tasks.Count && tasks[i].Tick())
            {
                tasks.RemoveAt(i);
            }
        }
    }

    public override string ToString()
    {
        return "[Owner " + Index + " " + PlayerInfo.Name + "]";
    }
}
