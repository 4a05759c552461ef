/*
 * Flies a unit straight at its target. On attach it subscribes to troop-attack callouts and starts
 * a coroutine that waits briefly and waits out any battle start phase. It then repeatedly picks a
 * target and heads for the target's centre at flight height until the target is gone or
 * untargetable.
 */
using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Kampai.Util;
using UnityEngine;
using AbilityAnimationType = com.torvinex.wolf.config.AbilityAnimationType;

public class EntityFlyerNavigation : EntityNavigation
{
	public EntityFlyerNavigation()
	{
	}
	
	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);

		AnnounceWhenAttackedByTroop();

		StartTask(FlyerTaskLoop());
	}
	
	private IEnumerator FlyerTaskLoop()
	{
		yield return 0.1f;

		// The step is read once, so movement uses a fixed tick delta for the coroutine's whole
		// lifetime.
		float deltaTime = World.TickDeltaTime;
		
		while (World.BattleDirector != null && World.BattleDirector.Stage == BattleDirector.Phase.Start)
		{
			yield return null;
		}

		while (true)
		{
			if (TargetEntity == null || !TargetEntity.Targetable)
			{
				FindAndSetTargetNav();
			}
			
			if (TargetEntity == null)
			{
				yield return 0.5f;
			}
			
			while (TargetEntity != null && TargetEntity.Targetable)
			{
				if (Busy)
				{
					Travelling = false;
				}
				else
				{
					Vector3 target = TargetEntity.CenterPosition;
					target.z = Position.FlightHeight;
					SetTravelTarget(target);

					if (ReachedTargetPosition())
					{
						Travelling = false;
					}
					else
					{
						Travelling = true;
						ApplyNavigation(deltaTime);
					}
				}
				yield return null;
			}
		}
	}
}
