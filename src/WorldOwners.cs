using System.Collections.Generic;

/// <summary>
/// The owners of a world, one per player of the setup, and the user's and defender's among them.
/// </summary>
public class WorldOwners : TileWorldComponent
{
    public readonly List<EntityOwner> AllOwners = new List<EntityOwner>();

    public EntityOwner UserOwner { get; private set; }

    public override void SetWorld(TileWorld world)
    {
        base.SetWorld(world);
        foreach (WorldPlayerInfo player in world.Setup.Players)
        {
            EntityOwner owner = new EntityOwner(world, player);
            AllOwners.Add(owner);
            if (player == world.Setup.UserPlayer)
            {
                UserOwner = owner;
            }
        }
        if (UserOwner == null)
        {
            UserOwner = GetOwner(0);
        }
    }

    /// <summary>The owner of the player with this index; unknown indices fall back to the defender.</summary>
    public EntityOwner GetOwner(int index)
    {
        EntityOwner owner = AllOwners.Find(o => o.Index == index);
        return owner ?? (AllOwners.Count > 0 ? AllOwners[0] : null);
    }

    public EntityOwner DefensiveOwner
    {
        get { return GetOwner(WorldSetup.DEFENDER_IDX); }
    }

    /// <summary>Number of live, targetable entities hostile to the given owner.</summary>
    public int GetEnemyEntitiesCount(EntityOwner owner)
    {
        int count = 0;
        foreach (TileEntity e in World.Entities.Entities)
        {
            if (e.Targetable && !e.AssumedOwner.IsFriendly(owner))
            {
                count++;
            }
        }
        return count;
    }

    public override void Tick(float deltaTime)
    {
        for (int i = 0; i < AllOwners.Count; i++)
        {
            AllOwners[i].TickTasks();
        }
    }
}
