using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>Passes once no battle has been played for the requirement's number of seconds.</summary>
public class BattleInactivePredicate : BasePredicate
{
    private static float lastBattleTime;
    public readonly BattleInactiveRequirement template;

    public BattleInactivePredicate(BattleInactiveRequirement requirement) : base(requirement)
    {
        template = requirement;
    }

    /// <summary>Counts now as the last battle time, e.g. at login so the player does not look inactive.</summary>
    public static void SetFakeBattleTime()
    {
        lastBattleTime = Time.realtimeSinceStartup;
    }

    public override bool Evaluate(RequirementContext context)
    {
        if (TileWorld.Primary != null && TileWorld.Primary.BattleSetup != null)
        {
            lastBattleTime = Time.realtimeSinceStartup;
            return false;
        }
        return Time.realtimeSinceStartup - lastBattleTime >= template.timeSeconds;
    }
}
