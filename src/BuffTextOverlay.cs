/*
 * Shows floating text above entities for two owner events. A red label appears when an entity's
 * maximum health is buffed and, if the feature flag allows, a yellow label per troop effect when a
 * squad is deployed. Handlers are attached to every owner in Setup and detached in Cleanup. Labels
 * are taken from the shared pool or created, counted as active, and their grid hash is recorded in
 * positionsMap.
 */
using UnityEngine;
using System.Linq;

public class BuffTextOverlay : TextOverlayBase
{
    protected override void Setup()
    {
        base.Setup();
        foreach (var owner in world.Owners.AllOwners)
        {
            owner.TroopDeployed += HandleTroopDeployed;
            owner.EntityMaxHealthBuffed += HandleEntityMaxHealthBuffed;
        }
    }

    void HandleEntityMaxHealthBuffed(EntityStatus entityStatus, float from, float to)
    {
        var p = GetFreePosition(TileViewUtils.ModelToView(entityStatus.Entity.CenterPosition));
        // With no free spot near the entity, nothing is shown or logged.
        if (!p.HasValue)
            return;
        var pos = p.Value;
        var str =  "[FF0000]HP:" + from + "->" + to;
        var factor = 1f;
        var overlay = pool.Count > 0 ? pool.Dequeue() : null;
        if (overlay == null)
            overlay = FloatingCombatTextOverlay.Create();
        if (overlay)
        {
            overlay.gameObject.SetActive(true);
            totalActive++;
            overlay.PositionHash = GetHash(pos.x / HashSize, pos.z / HashSize);
            overlay.FloatUp(pos, str, factor, OnOverlayEnded, 1.5f);
            positionsMap.Add(overlay.PositionHash);
        }       

        Logger.InfoCh("tileworld", "MaxHealthBuffed: " + entityStatus.Entity.ToString() + " from " + from + " to " + to);
    }

    void HandleTroopDeployed(EntitySquadController entitySquadController, TileEntity squadEntity)
    {
        // Labels stack downward: the offset starts at -0.75 and drops by HashSize after each label
        // actually shown, so with HashSize 1 they sit at -0.75, -1.75 and -2.75.
        float offset = -0.75f;

        if (ConfigUtils.Resolve(Config.Shared.feature.buffTextEnabled) 
            && entitySquadController != null && entitySquadController.Spawner != null
            && entitySquadController.Spawner.troopEffects != null)
        {
            foreach (var effect in entitySquadController.Spawner.troopEffects)
            {
                if (AddText("[FFFF00]" + effect.id, squadEntity, offset))
                    offset -= HashSize;
            }
        }
    }

    protected bool AddText(string str, TileEntity entity, float yOffset)
    {
        // Unlike the buff label, this skips GetFreePosition and places the text straight at the
        // entity centre plus yOffset. The hash uses only x and z, so stacked labels share one
        // hash.
        var pos = TileViewUtils.ModelToView(entity.Position.CenterPosition);
        pos.y += yOffset;
        var factor = 1f;

        var overlay = pool.Count > 0 ? pool.Dequeue() : null;
        if (overlay == null)
            overlay = FloatingCombatTextOverlay.Create();
        if (overlay)
        {
            overlay.gameObject.SetActive(true);
            totalActive++;
            overlay.PositionHash = GetHash(pos.x / HashSize, pos.z / HashSize);
            overlay.FloatUp(pos, str, factor, OnOverlayEnded, 4f);
            positionsMap.Add(overlay.PositionHash);
            return true;
        }
        return false;
    }

    protected override void Cleanup()
    {
        base.Cleanup();

        if (base.world != null)
        {
            foreach (var owner in world.Owners.AllOwners)
            {
                owner.TroopDeployed -= HandleTroopDeployed;
                owner.EntityMaxHealthBuffed -= HandleEntityMaxHealthBuffed;
            }
        }
    }
}
