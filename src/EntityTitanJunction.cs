using System;
using com.torvinex.wolf.config;

/// <summary>
/// A building that holds a titan: a titan defence tower, which fights with the titan's defensive
/// ability, or the battle roost that brings the titan's troop into battle.
/// </summary>
public class EntityTitanJunction : EntityComponent
{
    public event Action<EntityTitanJunction> TitanChanged;

    public TitanTemplate Titan { get; private set; }

    public int TitanLevel { get; private set; }

    public BuildingType Type
    {
        get { return TemplateAsBuilding.type; }
    }

    /// <summary>Which titans this building can hold.</summary>
    public bool TitanFilter(TitanTemplate titan)
    {
        if (titan == null)
        {
            return false;
        }
        if (Type == BuildingType.TitanBattleTroop)
        {
            return titan.battleTroop != null;
        }
        return titan.defensiveAbility != null;
    }

    public void SetTitan(TitanTemplate titan, int level = 0)
    {
        Titan = titan;
        TitanLevel = level;
        if (entity != null && !World.Setup.IsPeaceful)
        {
            ApplyDefensiveAbility();
        }
        if (TitanChanged != null)
        {
            TitanChanged(this);
        }
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        if (!World.Setup.IsPeaceful)
        {
            ApplyDefensiveAbility();
        }
    }

    /// <summary>Re-applies what the held titan gives the building, e.g. after the titan levelled up.</summary>
    public void UpdatePassiveEffects()
    {
        if (entity != null && !World.Setup.IsPeaceful)
        {
            ApplyDefensiveAbility();
        }
        if (TitanChanged != null)
        {
            TitanChanged(this);
        }
    }

    private void ApplyDefensiveAbility()
    {
        if (Type == BuildingType.TitanDefence && Titan != null && Titan.defensiveAbility != null && Titan.defensiveAbility.ability != null)
        {
            Abilities.OverridePrimaryAbility(Titan.defensiveAbility.ability);
        }
    }

    /// <summary>A titan defence shows its titan over it while the battle is played (SpellTowerTargetOverlay decides).</summary>
    public override void PopulateViewComponents(UnityEngine.GameObject go)
    {
        base.PopulateViewComponents(go);

        BattleDirector director = World.BattleDirector;
        if (director != null)
        {
            director.StageChanged += HandleBattleStageChanged;
        }
        SpellTowerTargetOverlay.CreateIfRequired(this);
    }

    private void HandleBattleStageChanged(BattleDirectorStage stage)
    {
        if (stage == BattleDirectorStage.Playing && !Entity.IsRemoved)
        {
            SpellTowerTargetOverlay.CreateIfRequired(this);
        }
    }

    public override void PopulateFromLayoutTO(LayoutEntity to)
    {
        if (to.building != null && !string.IsNullOrEmpty(to.building.titanId))
        {
            Titan = Config.Shared.GetTitanById(to.building.titanId);
            TitanLevel = to.building.titanLevel;
        }
    }

    public override void PopulateToLayoutTO(LayoutEntity to)
    {
        if (Titan != null)
        {
            if (to.building == null)
            {
                to.building = new BuildingState(Config.GameHandle.Root);
            }
            to.building.titanId = Titan.id;
            to.building.titanLevel = TitanLevel;
        }
    }
}
