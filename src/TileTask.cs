using System;
using System.Collections;

/// <summary>
/// A coroutine run on the world tick: yield null waits one tick, a number waits that many seconds
/// of world time, and a nested IEnumerator runs to its end first.
/// </summary>
public class TileTask
{
    public readonly TileEntity Entity;
    public readonly EntityComponent Parent;

    private readonly TileWorld world;
    private readonly IEnumerator enumerator;
    private IEnumerator nested;
    private float waitLeft;

    public TileTask(TileEntity entity, IEnumerator enumerator, EntityComponent parent)
        : this(entity.World, enumerator)
    {
        Entity = entity;
        Parent = parent;
    }

    public TileTask(TileWorld world, IEnumerator enumerator)
    {
        this.world = world;
        this.enumerator = enumerator;
    }

    public bool Finished { get; private set; }

    public void Stop()
    {
        Finished = true;
    }

    /// <summary>Advances the task by one world tick; true once it has ended.</summary>
    public bool Tick()
    {
        if (Finished)
        {
            return true;
        }

        if (waitLeft > 0f)
        {
            waitLeft -= world != null ? world.TickDeltaTime : 0f;
            if (waitLeft > 0f)
            {
                return false;
            }
        }

        if (nested != null)
        {
            if (nested.MoveNext())
            {
                return false;
            }
            nested = null;
        }

        if (!enumerator.MoveNext())
        {
            Finished = true;
            return true;
        }

        object current = enumerator.Current;
        if (current is IEnumerator)
        {
            nested = (IEnumerator)current;
        }
        else if (current is IConvertible)
        {
            waitLeft = Convert.ToSingle(current);
        }

        return false;
    }
}
