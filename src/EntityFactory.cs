using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Makes entities for a world from templates and layouts. Saved entities get unique positive ids;
/// short-lived ones (troops, projectiles, villagers) get negative "weak" ids. Subclasses add the
/// components a kind of world needs.
/// </summary>
public class EntityFactory : TileWorldComponent
{
    private int lastUniqueIndex;
    private int lastWeakIndex;

    public int GetLastUniqueIndex()
    {
        return lastUniqueIndex;
    }

    public int GetLastWeakIndex()
    {
        return lastWeakIndex;
    }

    /// <summary>A new id for an entity that is saved in the layout.</summary>
    public int GenerateId()
    {
        return ++lastUniqueIndex;
    }

    /// <summary>Makes an entity with its components, not yet in the world.</summary>
    public TileEntity Create(EntityTemplate template, EntityOwner owner, int id = 0)
    {
        if (id == 0)
        {
            id = --lastWeakIndex;
        }
        else if (id > lastUniqueIndex)
        {
            lastUniqueIndex = id;
        }
        TileEntity entity = new TileEntity(template, owner, id);
        entity.Position.Init(entity);
        AddComponents(entity);
        return entity;
    }

    /// <summary>
    /// Makes an entity and puts it in the world; x, y are the top left tile for buildings and the
    /// centre for everything else.
    /// </summary>
    public TileEntity Add(EntityTemplate template, EntityOwner owner, int id, float x, float y, float z = 0f)
    {
        TileEntity entity = Create(template, owner, id);
        entity.Position.SetModelPosition(x, y, z);
        World.Entities.Add(entity);
        return entity;
    }

    /// <summary>Adds the layout's entities; entries whose template is unknown are skipped.</summary>
    public void PopulateFromLayoutTO(VillageLayout layout)
    {
        foreach (LayoutEntity to in layout.entities)
        {
            EntityTemplate template = FindTemplate(to);
            if (template == null || !ShouldAddFromLayout(template))
            {
                Logger.WarnCh("tileworld", "Layout entity skipped: " + to.type + " " + to.entityId);
                continue;
            }
            EntityOwner owner = Owners.GetOwner(to.owner);
            TileEntity entity = Create(template, owner, (int)to.id);
            // Placed and added first: the components read their entity as they load their state (building charges).
            entity.Position.SetModelPosition(to.x, to.y, 0f);
            World.Entities.Add(entity);
            entity.PopulateFromLayoutTO(to);
        }
    }

    /// <summary>Writes the world's saved entities into the layout (a new one when null).</summary>
    public VillageLayout PopulateLayoutTO(VillageLayout layout)
    {
        if (layout == null)
        {
            layout = new VillageLayout(Config.GameHandle.Root);
        }
        List<LayoutEntity> list = new List<LayoutEntity>();
        foreach (TileEntity entity in World.Entities.Entities)
        {
            if (entity.CanPopulateLayoutTO() && (entity.Selectable == null || !entity.Selectable.Placeholder))
            {
                LayoutEntity to = new LayoutEntity(Config.GameHandle.Root);
                entity.PopulateToLayoutTO(to);
                list.Add(to);
            }
        }
        layout.entities = list.ToArray();
        return layout;
    }

    protected static EntityTemplate FindTemplate(LayoutEntity to)
    {
        switch (to.type)
        {
            case LayoutEntityType.Troop:
                return Config.Shared.GetTroopById(to.entityId);
            case LayoutEntityType.Building:
                return Config.Shared.GetBuildingById(to.entityId);
            default:
                return (EntityTemplate)Config.Shared.GetBuildingById(to.entityId) ?? Config.Shared.GetTroopById(to.entityId);
        }
    }

    protected virtual bool ShouldAddFromLayout(EntityTemplate template)
    {
        return Setup.CanHaveObstacles || !EntityConfigUtils.HasTag(template, "obstacle");
    }

    /// <summary>Adds the components every world gives this kind of entity.</summary>
    protected virtual void AddComponents(TileEntity entity)
    {
        BuildingTemplate building = entity.TemplateAsBuilding;
        if (building != null)
        {
            entity.AddComponent(new EntityBuilding());
            entity.AddComponent(new EntitySelectable());
            if (building.type == BuildingType.TitanDefence || building.type == BuildingType.TitanBattleTroop)
            {
                entity.AddComponent(new EntityTitanJunction());
            }
            if (EntityConfigUtils.HasTag(building, "statue"))
            {
                entity.AddComponent(new EntityStatuePlinth());
            }
            if (building.mithrilUpgradeData_id.Length > 0)
            {
                entity.AddComponent(new EntityMithrilUpgradeData());
            }
            if (building.charges.Length > 0)
            {
                entity.AddComponent(new EntityBuildingCharges());
            }
            if (building.productionResourcePerSec > 0f)
            {
                entity.AddComponent(new ResourceHarvestEntity());
            }
            if (EntityConfigUtils.IsWall(building))
            {
                entity.AddComponent(new EntityLargeWall());
            }
        }
        else if (entity.Template is ProjectileTemplate)
        {
            entity.AddComponent(new EntityProjectile());
        }
    }
}
