using System.Collections.Generic;
using com.torvinex.wolf.config;

/// <summary>
/// Ties a deployed troop to its squad and gives it the squad's spawn effects (banner and titan).
/// </summary>
public class EntitySquadController : EntityComponent
{
    /// <summary>What a squad's troops receive when spawned.</summary>
    public class SpawnInfo
    {
        public EffectTemplate[] troopEffects;
    }

    public readonly Squad Squad;
    public readonly SpawnInfo Spawner = new SpawnInfo();

    public EntitySquadController(Squad squad, TitanTemplate titan)
    {
        Squad = squad;
        List<EffectTemplate> effects = new List<EffectTemplate>();
        if (squad.Banner != null)
        {
            effects.AddRange(squad.Banner.spawnEffects);
        }
        if (titan != null)
        {
            effects.AddRange(titan.allTroopEffects);
        }
        Spawner.troopEffects = effects.ToArray();
    }

    public void ApplySpawnEffects()
    {
        CastData cast = CastData.CreateSelfCast(entity);
        foreach (EffectTemplate effect in Spawner.troopEffects)
        {
            if (effect != null)
            {
                EffectsCaster.Add(cast, effect);
            }
        }
    }
}
