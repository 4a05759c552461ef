/*
 * Holds a building's mithril upgrade and level, and keeps that level's defence effects attached to
 * the building. SetMithrilUpgradeData and SetParent both call ApplyEffects. ApplyEffects first
 * removes the effects it cast last time, then casts the current level's defence effects on the
 * entity itself, and records them so the next call can undo exactly those. In peaceful setups no
 * effects are cast. Loading from a layout only sets the fields, so effects follow on the next
 * SetParent or SetMithrilUpgradeData call.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// The mithril upgrade installed on a building and its level; in battle the level's defence
/// effects are applied to the building.
/// </summary>
public class EntityMithrilUpgradeData : EntityComponent
{
    /// <summary>
    /// Effects cast by the most recent ApplyEffects, kept so the next call can remove these and no
    /// others.
    /// </summary>
    private readonly List<EntityEffect> applied = new List<EntityEffect>();

    public MithrilUpgradeData Data { get; private set; }

    public int Level { get; private set; }

    public void SetMithrilUpgradeData(MithrilUpgradeData data, int level)
    {
        Data = data;
        // A null upgrade forces level 0, so clearing leaves no stale level behind and ToString
        // gives "none".
        Level = data != null ? level : 0;
        // Without an entity there is nothing to cast on; SetParent applies the effects once the
        // component is attached.
        if (entity != null)
        {
            ApplyEffects();
        }
    }

    public void ClearMithrilUpgradeData()
    {
        SetMithrilUpgradeData(null, 0);
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        ApplyEffects();
    }

    private void ApplyEffects()
    {
        // Removing the earlier effects first stops repeated calls, such as a level change, from
        // stacking two sets.
        foreach (EntityEffect effect in applied)
        {
            Effects.RemoveEffect(effect);
        }
        applied.Clear();
        // The level data is looked up through the entity rather than read from Data and Level
        // here; a null result leaves the building with no upgrade effects.
        MithrilUpgradeDataLevel level = entity.GetMithrilUpgradeLevelData();
        if (level != null && !World.Setup.IsPeaceful)
        {
            // A self-cast makes the building both caster and target of its own defence effects.
            CastData cast = CastData.CreateSelfCast(entity);
            foreach (EffectTemplate effect in level.defenceEffects)
            {
                applied.AddRange(EffectsCaster.AddAndReturnList(cast, effect));
            }
        }
    }

    public override void PopulateViewComponents(UnityEngine.GameObject go)
    {
        base.PopulateViewComponents(go);

        if (World.Setup.IsUserHomeworld)
        {
            MithrilInstalledOverlay.CreateIfNeeded(this);
        }
    }

    public override void PopulateFromLayoutTO(LayoutEntity to)
    {
        // A layout without building state or without an upgrade id leaves the current values
        // untouched.
        if (to.building != null && to.building.mithrilUpgradeDataId != null)
        {
            Data = to.building.mithrilUpgradeDataId;
            Level = to.building.mithrilUpgradeLevel;
        }
    }

    public override void PopulateToLayoutTO(LayoutEntity to)
    {
        if (Data != null)
        {
            // Building state is created on demand so the upgrade can be saved even when the layout
            // had none.
            if (to.building == null)
            {
                to.building = new BuildingState(Config.GameHandle.Root);
            }
            to.building.mithrilUpgradeDataId_id = Data.id;
            to.building.mithrilUpgradeLevel = Level;
        }
    }

    public override string ToString()
    {
        return Data != null ? Data.id + ":" + Level : "none";
    }
}
