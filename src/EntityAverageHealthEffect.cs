/*
 * On attaching and on every tick, sets every matching entity in range to the same fraction of its
 * own maximum health.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class EntityAverageHealthEffect : EntityEffect
{
	private readonly List<TileEntity> targets = new List<TileEntity>();
	private AverageHealthEffect eff;
	/// <summary>
	/// Stops the per-tick averaging once OnRemoved has run.
	/// </summary>
	private bool removed;

	public EntityAverageHealthEffect(EffectTemplate effectTemplate)
		: base(effectTemplate)
	{
		eff = effectTemplate.averageHealth;
	}

	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);
		TriggerEffectTick();
	}

	public override void Tick(float deltaTime)
	{
		base.Tick(deltaTime);
		if (!removed)
		{
			TriggerEffectTick();
		}
	}

	public override void OnRemoved()
	{
		base.OnRemoved();
		removed = true;
	}

	private void TriggerEffectTick()
	{
		targets.Clear();
		var totalHealth = 0f;
		var totalMaxHealth = 0f;
		var totalRatio = 0f;
		Tiles.ForEachEntityInRange(CenterPosition, -eff.range, eff.range, (t, distance) =>
		{
			if (entity.Abilities.CanCastToTarget(t, eff.targets, eff.targetableFlags, eff.notTargetableFlags))
			{
				totalHealth += t.Status.Health;
				totalMaxHealth += t.Status.MaxHealth;
				totalRatio += t.Status.HealthRatio;
				targets.Add(t);
			}
			return true;
		});

		if (targets.Count > 0)
		{
			float avgRatio;
			// The flag picks pooled health over the mean of ratios: for 50/100 and 300/300, pooled
			// gives 350/400 = 0.875, while the mean ratio is (0.5 + 1) / 2 = 0.75. Both results
			// are clamped to 0..1.
			if(Config.WorldConfig.useNeverwhereHealthAvgEffect)
			{
				avgRatio = UnityEngine.Mathf.Clamp01(totalHealth / totalMaxHealth);
			}
			else
			{
				avgRatio = UnityEngine.Mathf.Clamp01(totalRatio / targets.Count);
			}
			for (int i = targets.Count - 1; i >= 0; i--)
			{
				var target = targets[i];
				var status = target.Status;
				// Each target keeps its own maximum; only its current health moves to maximum
				// times the average.
				status.SetHealth(status.MaxHealth * avgRatio);
			}
			TileLogger.Log(this, () => string.Format("Average health % {0} applied to {1}", avgRatio.ToString("P"), targets.Count));
		}
	}
}
