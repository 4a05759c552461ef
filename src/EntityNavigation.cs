/*
 * Base movement and targeting for entities. It holds a target entity, a travel target position and
 * a travel flag whose setter pushes and pops a travel animation. ApplyNavigation steps toward the
 * position at WalkSpeed times the delta, rounded to three decimals. Target selection scores every
 * world entity by distance, threat and preference. Troop attacks on this entity are relayed to
 * nearby entities with the same owner.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using Kampai.Util;
using UnityEngine;

public class EntityNavigation : EntityComponent
{
	protected TileEntity _targetEntity;
	protected string[] _overridePreferences;
	protected Vector3 targetPosition;
	public float WalkSpeedMultiplier = 1.0f;
	/// <summary>
	/// Animation entry pushed while travelling, kept so that stopping pops exactly the entry this
	/// component queued.
	/// </summary>
	private EntityAnimationStack animationStack;
	private bool _travelling;
		
	public EntityNavigation()
	{
	}

	public override TileEntity TargetEntity
	{
		get
		{
			return _targetEntity;
		}
	}
	
	public Vector3 Velocity { get; protected set; }
	
	public string[] PrimaryPreferences
	{
		get
		{
			return _overridePreferences != null ? _overridePreferences : Abilities != null && Abilities.PrimaryAbility != null ? Abilities.PrimaryAbility.preferences : null;
		}
	}
	
	public virtual void SetTargetEntity(TileEntity value)
	{
		if (_targetEntity != value)
		{
			_targetEntity = value;
		}
	}
	
	public string[] OverridePreferences
	{
		get
		{
			return this._overridePreferences;
		}
		set
		{
			this._overridePreferences = value;
			OnPreferenceOverrideChanged();
		}
	}
	
	protected virtual void OnPreferenceOverrideChanged()
	{
	}
	
	public virtual void RefreshTarget()
	{
	}
	
	public virtual void SetTravelTarget(Vector3 v)
	{
		Travelling = true;
		targetPosition = v;
		Position.FacePosition(targetPosition);
		TileLogger.LogNav (this, () => { return "SetTravelTarget " + v; });
	}
	
	public void StopTravelling()
	{
		Travelling = false;
		TileLogger.LogNav (this, () => { return "StopTravelling"; });
	}
	
	public virtual bool Travelling
	{
		get
		{
			return _travelling;
		}
		set
		{
			_travelling = value;

			if (value)
			{
				// Only one travel animation is queued however often Travelling is set to true;
				// setting it to false pops that entry once and clears the reference.
				if (animationStack == null)
				{
					animationStack = Status.QueueAnimation(AbilityAnimationType.Travel, null);
				}
			}
			else if (animationStack != null)
			{
				animationStack.Pop();
				animationStack = null;
			}
		}
	}
	
	public virtual bool ReachedTargetPosition()
	{
		// Arrival tolerance is the physical radius clamped to 0.1 to 0.5, so a radius of 2 arrives
		// within 0.5.
		return Position.IsInRange(targetPosition, Mathf.Clamp(Position.PhysicalRadius, 0.1f, 0.5f));
	}
	
	protected virtual void ApplyNavigation(float deltaTime)
	{
		if (Travelling)
		{
			// The step is the vector to the target clamped to WalkSpeed*deltaTime: speed 2 and
			// delta 0.1 move at most 0.2 and never overshoot. Rounding keeps positions to three
			// decimals.
			Velocity = Vector3.ClampMagnitude(targetPosition - Position.Center, SAMath.Round(WalkSpeed * deltaTime, 3));
			Velocity = TileWorldUtils.Round(Velocity, 3);

			Position.Translate(Velocity);
			// Arrival is re-checked after moving, so the travel animation stops on the step that
			// reaches the target.
			Travelling = !ReachedTargetPosition();
		}
		else
		{
			Velocity = Vector3.zero;
		}
	}
	
	public Vector3 GetProjectedViewPosition()
	{
		if (Travelling && !Busy)
		{
			// Extrapolates the view from the last simulation tick by the real time since it, using
			// the same clamped, rounded step as ApplyNavigation.
			float timeElapsedSinceSimProcessed = Time.time - World.AppTimeAtTick;
			
			Vector3 velocity = Vector3.ClampMagnitude(targetPosition - Position.Center, SAMath.Round(WalkSpeed * timeElapsedSinceSimProcessed, 3));
			velocity = TileWorldUtils.Round(velocity, 3);
			return TileViewUtils.ModelToView(CenterPosition + velocity);
		}
		else
		{
			return TileViewUtils.ModelToView(CenterPosition);
		}
	}
	
	public virtual float WalkSpeed
	{
		get
		{
			return Template.speed * WalkSpeedMultiplier;
		}
	}
	
	public virtual void NearbyObstacleDestroyed(TileEntity entity, float distance)
	{
		// Overriden by sub-classes
	}
	
	public virtual TileEntity FindTarget()
	{
		return FindTargetForAbility(Abilities.PrimaryAbility);
	}
	public virtual void FindAndSetTargetNav ()
	{
		SetTargetEntity(FindTarget());
	}
	
	protected TileEntity FindTargetForAbility(AbilityTemplate ability)
	{
		if (ability == null)
		{
			return null;
		}
		
		// Only the primary ability honours the override preferences; other abilities use their
		// own.
		string[] preferences = (ability == Abilities.PrimaryAbility) ? PrimaryPreferences : ability.preferences;
		bool hasPreference = preferences != null && preferences.Length > 0;
		
		TileEntity bestTarget = null;
		float bestSqDistance = float.MaxValue;
		
		List<TileEntity> entities = World.Entities.Entities;
		for (int i = entities.Count - 1; i >= 0; --i)
		{
			TileEntity other = entities[i];
			
			float threat = other.Status.Threat;
			if (threat == 0)
			{
				continue;
			}

			// Filter by castable
			if (!entity.Abilities.CanCastToTarget(other, ability))
			{
				continue;
			}
			
			float sqDistanceMetricToUse = Position.GetDistanceSquared(other);
			
			// If we have no preference all entities will treat threat the same
			sqDistanceMetricToUse -= threat * 0.25f;
			
			if (hasPreference && TargetMatchesPreference(other, preferences))
			{
				// The score is squared distance minus a quarter of threat, minus 10000 for a
				// preferred tag. A preferred target 90 units away (8100 - 10000) beats a
				// non-preferred one 10 away (100).
				sqDistanceMetricToUse -= 10000;
			}
			
			// We found a better target
			if (sqDistanceMetricToUse < bestSqDistance)
			{
				bestTarget = other;
				bestSqDistance = sqDistanceMetricToUse;
			}
		}
		
		return bestTarget;
	}
	
	// Returns true if target's tags contain either primary tags or secondary tags
	public bool TargetMatchesPreference(TileEntity target, string[] preferences)
	{
		return target.HasAnyOptionalTag(preferences);
	}
	
	protected void AnnounceWhenAttackedByTroop()
	{
		// Removing the handler first means repeated calls leave a single subscription.
		Status.ReceivedAttack -= HandleReceivedAttack;
		Status.ReceivedAttack += HandleReceivedAttack;
	}
	
	private void HandleReceivedAttack(EntityStatus status, AttackData attack)
	{
		if (attack.Attacker != null && attack.Damage > 0 && attack.Attacker.Targetable && attack.Attacker.Template is TroopTemplate)
		{
			// If the range doesn't fall within any defined range default to doing nothing
			float range = Config.WorldConfig.attackedByTroopCalloutRange;
			// A non-positive callout range turns relaying off.
			if (range <= 0)
			{
				return;
			}
			
			Tiles.ForEachEntityInRange(CenterPosition, -range, range, delegate (TileEntity entity, float distance)
			                           {
				if (entity.Navigation != null && entity.Owner == Owner && entity != Entity)
				{
					// Relays to each other same-owner entity with navigation in range, and stops
					// searching at the first one whose handler returns true.
					return !entity.Navigation.OnNearbyEntityAttackedByTroop(attack);
				}
				return true;
			}, true);
		}
	}
	
	public virtual bool OnNearbyEntityAttackedByTroop(AttackData attack)
	{
		return false;
	}
	
	public override void OnRemoved ()
	{
		base.OnRemoved ();
		Status.ReceivedAttack -= HandleReceivedAttack;
	}
	
	protected virtual void RenderDebugPath(List<Vector3> path)
	{
	}
}
