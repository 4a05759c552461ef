/*
 * Sets up the home canvas world with canvas-specific factory and session types, and marks it as
 * the user's homeworld. It takes the home canvas from the shared config, falling back to the baked
 * config, and adds an editor, a canvas director and a villager controller.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using System.Linq;
using UnityEngine;

public class CanvasWorldSetup : WorldSetup
{
    public CanvasWorldSetup(VillageLayout layout, List<WorldPlayerInfo> players = null)
        : base(layout, players)
    {
        MaxDeployabilityGridCycle = int.MaxValue;
        Factory = typeof(CanvasEntityFactory);
        WorldSession = typeof(CanvasWorldSession);
        ShowUIOverlays = true;
        IsUserHomeworld = true;
    }

    public override WorldType GetWorldType()
    {
        return WorldType.CanvasWorldType;
    }

    public override BattleType GetBattleType()
    {
        return BattleType.BTUnknown;
    }

    public override CanvasConfig GetCanvasConfig()
    {
        return Config.Shared.GetCanvaseById(HOME_CANVAS_ID) ?? Config.SharedBaked.GetCanvaseById(HOME_CANVAS_ID);
    }

    public override void AttachWorldComponents(TileWorld world)
    {
        base.AttachWorldComponents(world);
        world.Add(new WorldEditor());
        world.Add(new CanvasDirector());
        world.Add(new VillagersController());
    }

    public override float[] GetPathfinderRadiuses()
    {
        // An empty configured list gives the two radii 0 and 1; otherwise a new array copied from
        // the config list is returned.
        if (Config.Shared.battleConfig.collidableRadiusRangesCanvas.Length < 1)
        {
            return new float[] { 0, 1 };
        }

        return Config.Shared.battleConfig.collidableRadiusRangesCanvas.ToArray();
    }
}
