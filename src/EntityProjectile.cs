/*
 * Flies a projectile entity to its target, optionally along a parabola through a focus height. On
 * removal it applies payload damage and spawns chained follow-up projectiles. InitTargetting fixes
 * the start, a random offset, the destination and the expected flight time. Each Tick then
 * advances the projectile, and once it stops travelling it snaps to the target point and removes
 * the entity.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Kampai.Util;
using UnityEngine;

public class EntityProjectile : EntityNavigation
{
	/// <summary>
	/// Shared by every projectile in a chain: Targets lists entities already aimed at so branches
	/// pick new ones, AmmoLeft counts remaining hops, and Branching gives the random branch count
	/// per hop.
	/// </summary>
	public class AttackChain
	{
		public List<TileEntity> Targets { get; private set; }
		public uint AmmoLeft;
		public IntRange Branching;
		
		public AttackChain()
		{
			Targets = new List<TileEntity>();
		}		
	}
	
	private bool haveTrackedOnce;
	private bool tracking;
	private Vector3 startPos;
	private Vector3 offset;
	/// <summary>
	/// Peak height of the arc; zero means straight-line flight. InitTargetting scales it down for
	/// short shots.
	/// </summary>
	private float focusHeight;
	private ProjectileTemplate projTemplate;
	private float focusHeightDist;
	/// <summary>
	/// Expected flight time (distance / WalkSpeed) and time flown so far, used by the time-based
	/// velocity mode.
	/// </summary>
	private float travelTimeToEnd;
	private float travelTimeSoFar;
	
	public Vector3 StartPosition
	{
		get { return startPos; }
	}
	
	public Vector3 TargetPosition
	{
		get { return targetPosition; }
	}
	
	public AttackChain Chain { get; private set; }
	
	public EntityProjectile()
	{
	}
	
	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);
		
		projTemplate = Template as ProjectileTemplate;
		
		tracking = projTemplate.projectileType == ProjectileType.Tracking;
		
		focusHeight = projTemplate.focusHeight;
		focusHeightDist = projTemplate.focusHeightDistance;
		
		if (projTemplate.chaining != null && Chain == null)
		{
			Chain = new AttackChain()
			{
				AmmoLeft = projTemplate.chaining.chainCount,
				Branching = projTemplate.chaining.branching
			};
		}

		Tick(0.0f);
	}
	
	public override void SetTargetEntity(TileEntity value)
	{
		base.SetTargetEntity(value);

		if (value != null)
		{
			InitTargetting();
			SetStartVelocity();

			if (Chain != null && !Chain.Targets.Contains(value))
			{
				Chain.Targets.Add(value);
			}
		}
	}

	public override void Tick(float deltaTime)
	{
		if (TargetEntity != null)
		{
			// Initialize navigation first time
			if (!haveTrackedOnce)
			{
				InitTargetting();
				ApplyNavigation(deltaTime);
			}
			else
			{
				if (tracking)
				{
					SetTravelTarget(TargetEntity.CenterPosition + offset);
				}
				
				ApplyNavigation(deltaTime);
				
				if (!Travelling)
				{
					Position.SetCenterPosition(targetPosition);
					
					entity.Remove();
				}
			}
		}
	}
	
	public override void PopulateViewComponents(GameObject go)
	{
		base.PopulateViewComponents(go);
		
		NGUITools.AddMissingComponent<EntityProjectileView>(go);
	}
	
	private void InitTargetting()
	{
		float distance = -1;

		haveTrackedOnce = true;
		startPos = CenterPosition;
		float offsetMagnitude = projTemplate.targetOffset;
		
		//if we're offseting by degrees, we need to calculate what our minimum offset needs to be (as offset is calculated in local space before rotation is set)
		float arcOfSwing = 20f;
		if(projTemplate.targetOffsetDegrees > 0)
		{
			distance = Vector3.Distance( CenterPosition, TargetEntity.CenterPosition );
			// With a degree offset, the spread grows with distance as the arc length of 20
			// degrees: at distance 10, 2π·10·20/360 ≈ 3.49 is added.
			offsetMagnitude += Mathf.PI * 2 * distance * arcOfSwing / 360f;
		}
		else if (projTemplate.projectileType == ProjectileType.Tracking && TargetEntity.Position.TileWidth >= 2)
		{
			// Modifies targeting for large entities to tailor it to the bigger collider
			offsetMagnitude = TargetEntity.Position.TileWidth * 0.2f;
		}
		
		if (offsetMagnitude > 0)
		{
			offset = new Vector3(World.Random.Range(-offsetMagnitude, offsetMagnitude), World.Random.Range(-offsetMagnitude, offsetMagnitude));
		}
		
		Vector3 destination = TargetEntity.CenterPosition + offset;
		
		if (!tracking)
		{
			destination.z = 0;
		}
		
		if (distance < 0)
		{
			distance = Vector3.Distance(CenterPosition, TargetEntity.CenterPosition);	
		}

		travelTimeToEnd = distance / WalkSpeed;
		travelTimeSoFar = 0;

		SetTravelTarget(destination);
		
		if(focusHeight > 0 && distance < focusHeightDist && focusHeightDist > 0)
		{
			// Shots shorter than focusHeightDist get a proportionally lower arc: height 4,
			// threshold 10 and distance 5 give 2. The reduced height stays in the field.
			focusHeight = focusHeight * (distance / focusHeightDist);
		}
	}

	public override void OnRemoved()
	{
		ProjectileTemplate projTemplate = Template as ProjectileTemplate;
		// Payload damage is dealt to the target at the projectile's final position, when the
		// template has any.
		if (AbilityCaster.HasDamage(projTemplate.payloadDamage))
		{
			Caster.DoDamage(new CastData(entity, entity.TargetEntity, entity.CenterPosition), projTemplate.payloadDamage);
		}
		
		// Chaining
		if (Chain != null && Chain.AmmoLeft > 0 && entity.ParentEntity != null && entity.ParentEntity.Abilities.PrimaryAbility != null)
		{
			// Do branch
			int branchNum = Chain.Branching == null ? 1 : World.Random.GetValue(Chain.Branching);
			
			if (branchNum > Chain.AmmoLeft)
			{
				branchNum = (int)Chain.AmmoLeft;
			}
			
			for (int i = 0; i < branchNum; i ++)
			{
				Chain.AmmoLeft --;
				
				Vector3 position = CenterPosition;
				TileEntity caster = entity.ParentEntity;
				EntityAbilities casterAbilities = entity.ParentEntity.Abilities;
				AbilityTemplate ability = casterAbilities.PrimaryAbility;
				
				// Find a random target around this position.
				TileEntity target = null;
				
				float mRange = casterAbilities.GetMaxRange(ability);
				
				Tiles.ForEachEntityInRange(position, -mRange, mRange, delegate(TileEntity t, float distance)
				                           {
					// Takes the first castable entity within the caster's max range that is not
					// yet in the chain, and stops the search.
					if (caster.Abilities.CanCastToTarget(t, ability) && !Chain.Targets.Contains(t))
					{
						target = t;
						return false;
					}
					
					return true;
				}, true);

				if (target != null)
				{
					TileEntity newProjectile = World.Factory.Create(Template, Owner);
					newProjectile.Position.SetCenterPosition(position);
					EntityProjectile proj = newProjectile.FindComponent<EntityProjectile>();
					
					if (proj != null)
					{
						// Link chains again
						proj.Chain = Chain;
					}
					
					World.Entities.Add(newProjectile);
					World.AbilitiesCaster.PrepProjectile(newProjectile, new CastData(caster, target, target.CenterPosition));
				}
			}
		}
	}
	
	private void SetStartVelocity()
	{
		if (focusHeight > 0)
		{
			bool trav;
			Vector3 vel;
			CalcVelocity(CenterPosition, 0.1f, out vel, out trav);
			
			Velocity = vel;
		}
	}

	protected override void ApplyNavigation(float deltaTime)
	{
		if (Travelling && focusHeight > 0)
		{
			Vector3 vel;
			bool trav;
			
			CalcVelocity(CenterPosition, deltaTime, out vel, out trav);
			
			travelTimeSoFar += deltaTime;
			
			Velocity = vel;
			Travelling = trav;

			Vector3 direction = new Vector3(targetPosition.x - startPos.x, 0f, targetPosition.y - startPos.y);
			
			entity.Position.FaceVector(direction, false);
			
			Position.Translate(Velocity);
		}
		else
		{
			base.ApplyNavigation(deltaTime);
		}
	}
	
	private void CalcVelocity(Vector3 currentPos, float deltaTime, out Vector3 vel, out bool trav)
	{
		// Hacky but fine for projectiles
		Vector3 orig = new Vector3(startPos.x, startPos.y);
		Vector3 dest = new Vector3(targetPosition.x, targetPosition.y);
		float destAdjDistFlat = Vector3.Distance(dest, orig);
		currentPos.z = 0;
		float currDistFlat = Vector3.Distance(dest, currentPos);
		Vector3 newCurrPos;
		if (Config.WorldConfig.useTimeBasedProjectile) {
			float remainingTime = travelTimeToEnd - travelTimeSoFar;
			// Time-based mode moves the share of the remaining flat distance that deltaTime is of
			// the remaining time: 6 left with 0.5 s of 1.5 s moves 2.
			float travelPercent = currDistFlat * (remainingTime > deltaTime ? deltaTime / remainingTime : 1f);
			newCurrPos = Vector3.ClampMagnitude(dest - currentPos, travelPercent);
			newCurrPos = TileWorldUtils.Round(newCurrPos, 3);
		} else {
			newCurrPos = Vector3.ClampMagnitude(targetPosition - currentPos, SAMath.Round(WalkSpeed * deltaTime, 3));
			newCurrPos = TileWorldUtils.Round(newCurrPos, 3);
			// Speed-based mode pads the flat total by 0.5, which shifts the travelled distance
			// used for height.
			destAdjDistFlat += 0.5f;
		}

		float travelledDistFlat = destAdjDistFlat - currDistFlat;
		float z = 0;
		
		if (focusHeight == 0 || startPos.z >= focusHeight || targetPosition.z >= focusHeight)
		{
			if (destAdjDistFlat > 0)
			{
				z = (currDistFlat * startPos.z + travelledDistFlat * targetPosition.z) / destAdjDistFlat;
			}
		}
		else
		{
			float halfDist = destAdjDistFlat * 0.5f;
			float A;
			float B;
			float C;
			
			// Otherwise height follows a parabola through the start height at 0, focusHeight at
			// the midpoint and the target height at the end.
			CalcParabolaEquasion (0, startPos.z, halfDist, focusHeight, destAdjDistFlat, targetPosition.z, out A, out B, out C);

			float x = travelledDistFlat;
			
			z = A * (x * x) + B * x + C;
		}
		
		float zChange = z - CenterPosition.z;
		newCurrPos.z = zChange;
		
		trav = travelledDistFlat < destAdjDistFlat-0.1f;
		
		vel = newCurrPos;
	}
	
	private static void CalcParabolaEquasion(float x1, float y1, float x2, float y2, float x3, float y3, out float A, out float B, out float C)
	{
		// Solves the parabola through three points; the x values must differ or denom is zero. For
		// (0,0), (5,4), (10,0): A=-0.16, B=1.6, C=0.
		float denom = (x1-x2) * (x1-x3) * (x2-x3);
		
		A = ( x3 * (y2-y1) + x2 * (y1-y3) + x1 * (y3-y2) ) / denom;
		B = ( x3 * x3 * (y1-y2) + x2 * x2 * (y3-y1) + x1 * x1 * (y2-y3) ) / denom;
		C = ( x2 * x3 * (x2-x3) * y1 + x3 * x1 * (x3-x1) * y2 + x1 * x2 * (x1-x2) * y3) / denom;
	}
}
