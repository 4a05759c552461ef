/*
 * Base for the parts an entity is built from. SetParent attaches a component to one TileEntity,
 * after which the shortcut properties reach that entity, its sibling components and the world.
 * Subclasses override the virtual hooks for ticking, view setup, layout data and removal; the base
 * versions do nothing. The shortcuts dereference the entity, so they throw NullReferenceException
 * before SetParent.
 */
using System.Collections;
using com.torvinex.wolf.config;
using UnityEngine;
using System;

public abstract class EntityComponent
{
    protected TileEntity entity;

    public TileEntity Entity { get { return entity; } }
    public EntityTemplate Template { get { return entity.Template; } }
    /// <summary>
    /// Each of these casts yields null when the template is a different kind.
    /// </summary>
    public BuildingTemplate TemplateAsBuilding { get { return Template as BuildingTemplate; } }
    public TroopTemplate TemplateAsTroop { get { return Template as TroopTemplate; } }
    public BannerTemplate TemplateAsBanner { get { return Template as BannerTemplate; } }
    public TileWorld World { get { return entity.World; } }
    public AbilityCaster Caster { get { return World.AbilitiesCaster; } }
    public EffectsFactory EffectsCaster { get { return World.EffectsCaster; } }
    public TileMap Tiles { get { return entity.Tiles; } }
    public EntityPosition Position { get { return entity.Position; } }
    public EntityStatus Status { get { return Entity.Status; } }
    public EntityEffects Effects { get { return Entity.Effects; } }
    public EntityAbilities Abilities { get { return Entity.Abilities; } }
    public EntityOwner Owner { get { return Entity.Owner; } }
    public EntityOwner AssumedOwner { get { return Entity.AssumedOwner; } }
    public EntityNavigation Navigation { get { return Entity.Navigation; } }
    public EntityBuilding Building { get { return Entity.Building; } }

    public Vector3 CenterPosition { get { return Position.Center; } }

    public virtual TileEntity TargetEntity
    {
        // Null when the entity has no navigation component.
        get { return Navigation != null ? Navigation.TargetEntity : null; }
    }

    public virtual bool Busy
    {
        get { return Status.Busy; }
    }

    public virtual void SetParent(TileEntity parent)
    {
        // A component can be parented only once, so it cannot be moved to another entity.
        if (entity != null)
        {
            throw new Exception("Component already has parent. " + this);
        }
        entity = parent;
    }

    public virtual void Tick(float deltaTime)
    {
    }

    public virtual void PopulateViewComponents(GameObject go)
    {
    }

    public virtual void PopulateFromLayoutTO(LayoutEntity to)
    {
    }

    public virtual void PopulateToLayoutTO(LayoutEntity to)
    {
    }

    public virtual void OnRemoved()
    { 
    }

    public TileTask StartTask(IEnumerator enumerator)
    {
        // The task is started on the entity, with this component passed along with it.
        return entity.StartTask(enumerator, this);
    }

    public override string ToString()
    {
        if (entity != null && Template != null)
        {
            // Formats as the type name, template id and entity id in brackets; before a parent is
            // set it falls back to the default string.
            return string.Format("[{0} {1}:{2}]", GetType().Name, ConfigUtils.GetId(Template), entity != null ? entity.Id.ToString() : "?");
        }
        return base.ToString();
    }
}
