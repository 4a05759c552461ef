/*
 * Holds the statue shown on a building and registers that statue's global building effects in the
 * world's list under this entity's id. Each apply first removes everything stored under the id and
 * then adds the statue's effects with its targetable flags. Removing the entity clears them.
 * Loading from a layout sets the statue without applying effects or raising StatueChanged.
 */
using System;
using com.torvinex.wolf.config;

/// <summary>
/// A building showing a statue, whose effects apply to the village's buildings.
/// </summary>
public class EntityStatuePlinth : EntityComponent
{
    public event Action<EntityStatuePlinth> StatueChanged;

    public Statue Statue { get; private set; }

    public void SetStatue(Statue statue)
    {
        Statue = statue;
        // With no entity yet, effects wait for SetParent.
        if (entity != null)
        {
            ApplyEffects();
        }
        // The event fires even when the component is not attached yet.
        if (StatueChanged != null)
        {
            StatueChanged(this);
        }
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        ApplyEffects();
    }

    private void ApplyEffects()
    {
        GlobalBuildingEffects global = World.GlobalBuildingEffectsList;
        // Clearing by id first means reapplying never duplicates effects, and a null statue leaves
        // none behind.
        global.RemoveAllByEntityId(entity.Id);
        if (Statue != null && !entity.IsRemoved)
        {
            foreach (EffectTemplate effect in Statue.globalBuildingEffects)
            {
                // Missing targetable flags become an empty array.
                global.AddEffect(entity.Id, effect, Statue.targetableFlags ?? new string[0]);
            }
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        World.GlobalBuildingEffectsList.RemoveAllByEntityId(entity.Id);
    }

    public override void PopulateFromLayoutTO(LayoutEntity to)
    {
        if (to.building != null && !string.IsNullOrEmpty(to.building.statueId))
        {
            Statue = Config.Shared.GetStatueById(to.building.statueId);
        }
    }

    public override void PopulateToLayoutTO(LayoutEntity to)
    {
        if (Statue != null)
        {
            // Building state is created on demand so the statue can be saved even when the layout
            // had none.
            if (to.building == null)
            {
                to.building = new BuildingState(Config.GameHandle.Root);
            }
            to.building.statueId = Statue.id;
        }
    }
}
