/*
 * Keeps a set of effects on every valid target inside a range around the entity. EntityAreaEffect
 * rescans the range every UpdateFreq seconds and hands the found targets to CustomEffectsManager.
 * The manager compares them with the targets it already affects, removes its effects from those
 * that left and casts the templates on those that entered. Removing the area effect strips
 * everything the manager still tracks.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

public class EntityAreaEffect : EntityEffect
{
	private const float UpdateFreq = 0.25f;

	private CustomEffectsManager manager;
	private AreaEffect areaEffect;
	/// <summary>
	/// Starts at zero, so the first Tick scans at once.
	/// </summary>
	private float delayLeft;

	public EntityAreaEffect(EffectTemplate effectTemplate)
		: base(effectTemplate)
	{
		areaEffect = effectTemplate.areaEffect;
	}

	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);
		// The manager casts with this entity as producer and copies the modifier of the cast that
		// applied the area effect.
		manager = new CustomEffectsManager(entity);
		if (CastData != null)
		{
			manager.CastData.Modifier = CastData.Modifier;
		}
	}

	public override void Tick(float deltaTime)
	{
		delayLeft -= deltaTime;
		if (delayLeft <= 0f && areaEffect != null)
		{
			delayLeft = UpdateFreq;

			var newTargets = new List<TileEntity>();
			Tiles.ForEachEntityInRange(CenterPosition, -areaEffect.range, areaEffect.range, (t, distance) =>
			{
				if (entity.Abilities.CanCastToTarget(t, areaEffect.targets, areaEffect.targetableFlags, areaEffect.notTargetableFlags))
				{
					newTargets.Add(t);
				}
				return true;
			});
			manager.Update(newTargets, areaEffect.effect);
		}
		base.Tick(deltaTime);
	}

	public override void OnRemoved()
	{
		base.OnRemoved();
		manager.RemoveAll();
	}
}

public class CustomEffectsManager
{
	private readonly List<TileEntity> activeTargets = new List<TileEntity>();
	/// <summary>
	/// Maps a target's Id to the list of effects this manager put on it; entries are cast back to
	/// List&lt;EntityEffect&gt; when read.
	/// </summary>
	private readonly Dictionary<int, object> effectsToTargetMap = new Dictionary<int, object>();

	public CustomEffectsManager(TileEntity entity)
	{
		CastData = new CastData(entity, entity, UnityEngine.Vector3.zero);
	}

	public CastData CastData { get; private set; }
	
	public void Update(List<TileEntity> newTargets, EffectTemplate[] effectTemplates)
	{
		TileEntity t;

		//Check removals
		for (int i = activeTargets.Count - 1; i >= 0; i--)
		{
			t = activeTargets[i];
			if (!newTargets.Contains(t))
			{
				// Targets already removed from the world only lose their bookkeeping entries.
				if (t.IsRemoved == false)
				{
					var effects = (List<EntityEffect>)effectsToTargetMap[t.Id];
					foreach (var effect in effects)
					{
						t.Effects.RemoveEffect(effect);
					}
				}
				effectsToTargetMap.Remove(t.Id);
				activeTargets.RemoveAt(i);
			}
		}

		//Check additions
		for (int i = newTargets.Count - 1; i >= 0; i--)
		{
			t = newTargets[i];
			if(!activeTargets.Contains(t))
			{
				// One CastData is reused for all targets, so Target and TargetPosition are
				// overwritten before each cast.
				CastData.Target = t;
				CastData.TargetPosition = t.CenterPosition;

				var newTargetEffects = new List<EntityEffect>();
				var caster = CastData.Producer;
				foreach (var eff in effectTemplates)
				{
					// Goes through the producer's EffectsCaster, so a template that only refreshed
					// an existing effect on the target adds nothing to the list.
					newTargetEffects.AddRange(caster.EffectsCaster.AddAndReturnList(CastData, eff));
				}
				effectsToTargetMap[t.Id] = newTargetEffects;

				activeTargets.Add(t);				
			}
		}
	}
	
	
	public void RemoveAll()
	{
		TileEntity t;

		//Check removals
		for (int i = activeTargets.Count - 1; i >= 0; i--)
		{
			t = activeTargets[i];
			
			if (t.IsRemoved == false)
			{
				var effects = (List<EntityEffect>)effectsToTargetMap[t.Id];
				foreach (var effect in effects)
				{
					t.Effects.RemoveEffect(effect);
				}
			}
		}
	}
}
