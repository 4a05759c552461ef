using com.torvinex.wolf.config;

/// <summary>
/// Rough strength of a village, used to grade campaign difficulty: defensive power from its
/// buildings, offensive power from its squads (banners) plus the troops that fill them.
/// </summary>
public static class PowerLevel
{
    /// <summary>Sum of the defensive power of the defender's finished buildings.</summary>
    public static float GetDefensivePower(TileWorld world)
    {
        float power = 0f;
        ForEachOwnedBuilding(world, b => power += b.BeingBuilt ? 0f : b.TemplateAsBuilding.defensivePower);
        return power;
    }

    /// <summary>Sum of the squad power of the banners the village's buildings provide.</summary>
    public static float GetSquadPower(TileWorld world)
    {
        float power = 0f;
        ForEachOwnedBuilding(world, b => { if (b.ProvidesBanner != null) power += b.ProvidesBanner.squadPower; });
        return power;
    }

    /// <summary>Each banner filled with the strongest troop the owner has.</summary>
    public static float GetTroopPower(TileWorld world)
    {
        EntityOwner owner = world != null ? world.DefensiveOwner : null;
        PlayerProfile profile = owner != null && owner.PlayerInfo != null ? owner.PlayerInfo.Profile : null;
        if (profile == null)
        {
            return 0f;
        }
        int best = 0;
        foreach (TroopTemplate troop in profile.Troops.GetTroopsAvailable())
        {
            if (troop != null && troop.offensivePower > best)
            {
                best = troop.offensivePower;
            }
        }
        int banners = 0;
        ForEachOwnedBuilding(world, b => { if (b.ProvidesBanner != null) banners++; });
        return (float)best * banners;
    }

    public static float GetOffensivePower(TileWorld world)
    {
        return GetSquadPower(world) + GetTroopPower(world);
    }

    static void ForEachOwnedBuilding(TileWorld world, System.Action<EntityBuilding> action)
    {
        if (world == null || world.Entities == null)
        {
            return;
        }
        EntityOwner owner = world.DefensiveOwner;
        world.Entities.ForEachBuilding(b =>
        {
            if (!b.Entity.IsRemoved && b.TemplateAsBuilding != null && (owner == null || b.Entity.Owner == owner))
            {
                action(b);
            }
            return true;
        });
    }
}
