/*
 * Moves a miner between two spots to the right of its building's center, 1.5 and 0.3 units out and
 * both half a unit lower, waiting two seconds after each arrival. With a TileWidth of 2 the spots
 * sit 2.5 and 1.3 units right of center.
 */
using UnityEngine;

/// <summary>
/// A miner going back and forth between its production building and a spot nearby.
/// </summary>
public class VillageMinerNav : EntityNavigation
{
    private readonly EntityBuilding mine;
    private bool outward;
    private float idleLeft;

    public VillageMinerNav(EntityBuilding mine)
    {
        this.mine = mine;
    }

    public override void Tick(float deltaTime)
    {
        if (mine == null || mine.Entity.IsRemoved)
        {
            Travelling = false;
            return;
        }
        if (Travelling)
        {
            ApplyNavigation(deltaTime);
            if (!Travelling)
            {
                idleLeft = 2f;
            }
        }
        else if ((idleLeft -= deltaTime) <= 0f)
        {
            // The flag starts false and is flipped before use, so the first trip goes to the far
            // spot. Because idleLeft starts at 0, that trip begins on the first tick.
            outward = !outward;
            EntityPosition p = mine.Position;
            SetTravelTarget(p.Center + new Vector3(p.TileWidth * 0.5f + (outward ? 1.5f : 0.3f), -0.5f, 0f));
        }
    }
}
