/*
 * Drives a wandering villager. While it is not Busy it walks to a stop, waits a randomised pause
 * and then picks the next stop. The next stop is either a forest entry node from the controller or
 * a spot on the right side of a building. Subclasses can override PickDestination and reuse
 * BesideBuilding.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A villager strolling around the village: walks between its home building, other buildings and
/// the forest path nodes, pausing a little at each stop.
/// </summary>
public class VillageTravelerNav : EntityNavigation
{
    protected readonly VillagersController Controller;
    protected readonly TileEntity Home;
    protected float idleLeft;

    public VillageTravelerNav(VillagersController controller, TileEntity home)
    {
        Controller = controller;
        Home = home;
    }

    /// <summary>
    /// Speed is held at 0.5 or more before the multiplier is applied. A template speed of 0 still
    /// walks at 0.5 times WalkSpeedMultiplier.
    /// </summary>
    public override float WalkSpeed
    {
        get { return Mathf.Max(0.5f, Template.speed) * WalkSpeedMultiplier; }
    }

    public override void Tick(float deltaTime)
    {
        // While Busy the villager stands still, and its idle timer keeps its value until it is
        // free again.
        if (Busy)
        {
            Travelling = false;
            return;
        }
        if (Travelling)
        {
            ApplyNavigation(deltaTime);
            if (!Travelling)
            {
                // The pause is one second plus three times a GetFloat draw, so stops last
                // different lengths.
                idleLeft = 1f + World.UnSyncedRandom.GetFloat() * 3f;
            }
        }
        else if ((idleLeft -= deltaTime) <= 0f)
        {
            SetTravelTarget(PickDestination());
        }
    }

    /// <summary>Next place to walk to: a forest path node or a spot beside a building.</summary>
    protected virtual Vector3 PickDestination()
    {
        SARandom rand = World.UnSyncedRandom;
        List<com.torvinex.wolf.config.VillagerPathNode> nodes = Controller != null ? Controller.GetAllForestEntryNodes() : null;
        if (nodes != null && nodes.Count > 0 && rand.Chance(0.3f))
        {
            var node = nodes[rand.Range(0, nodes.Count)];
            return new Vector3(node.x, node.y, 0f);
        }
        // Home is the fallback. A randomly drawn entity replaces it only when that entity is a
        // building that is not removed, so a miss sends the villager home.
        TileEntity target = Home;
        List<TileEntity> entities = World.Entities.Entities;
        if (entities.Count > 0 && rand.Chance(0.6f))
        {
            TileEntity other = entities[rand.Range(0, entities.Count)];
            if (other.Building != null && !other.IsRemoved)
            {
                target = other;
            }
        }
        return BesideBuilding(target);
    }

    protected Vector3 BesideBuilding(TileEntity building)
    {
        if (building == null || building.IsRemoved)
        {
            // A missing or removed building gives back the villager's own center, so it stays
            // where it is.
            return CenterPosition;
        }
        EntityPosition p = building.Position;
        // The vertical offset is scaled by the building's tile height around its center, which
        // spreads villagers along its right side.
        return p.Center + new Vector3(p.TileWidth * 0.5f + 0.3f, (World.UnSyncedRandom.GetFloat() - 0.5f) * p.TileHeight, 0f);
    }
}
