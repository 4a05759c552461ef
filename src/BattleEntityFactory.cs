using com.torvinex.wolf.config;
using com.torvinex.wolf.pathfind;

/// <summary>
/// Entity factory of battles: defences look for targets, walls tell troops when they fall and
/// troops walk or fly to their targets.
/// </summary>
public class BattleEntityFactory : EntityFactory
{
    protected override void AddComponents(TileEntity entity)
    {
        base.AddComponents(entity);
        BuildingTemplate building = entity.TemplateAsBuilding;
        TroopTemplate troop = entity.TemplateAsTroop;
        if (building != null)
        {
            if (building.abilities.Length > 0)
            {
                entity.AddComponent(new EntityNavBuildingDefence());
            }
            if (EntityConfigUtils.ObscuresPathFinding(building))
            {
                entity.AddComponent(new EntityNavObstacle(GameFeatures.Instance.Battle_WallRepathfindRange));
            }
        }
        else if (troop != null && World.Setup.GetWorldType() != WorldType.CanvasWorldType && World.Setup.GetWorldType() != WorldType.VisitWorldType)
        {
            if (troop.flightHeight > 0f)
            {
                entity.AddComponent(new EntityFlyerNavigation());
            }
            else
            {
                entity.AddComponent(new EntityTroopNavigation());
            }
        }
    }
}
