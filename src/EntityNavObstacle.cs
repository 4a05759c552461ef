/*
 * When removed or disrupted, tells the navigation of each entity within BroadcastRange of its
 * center that a nearby obstacle is gone, passing the distance.
 */
using UnityEngine;

public class EntityNavObstacle : EntityComponent
{
    public int BroadcastRange;

    public EntityNavObstacle(int broadcastRange)
    {
        BroadcastRange = broadcastRange;
    }

    public override void OnRemoved()
    {
        base.OnRemoved();

        BroadcastRemoval();
    }

    void BroadcastRemoval()
    {
        Tiles.ForEachEntityInRange(CenterPosition, 0, BroadcastRange,
            (TileEntity entity, float distance) =>
            {
                // The callback rechecks the distance and skips entities that have no navigation.
                if(distance <= BroadcastRange && entity.Navigation != null)
                {
                    entity.Navigation.NearbyObstacleDestroyed(Entity, distance);
                }
                return true;
            }, false
        );
    }

    public void OnDisrupted()
    {
        BroadcastRemoval();
    }
}
