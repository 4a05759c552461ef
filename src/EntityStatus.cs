/*
 * Keeps an entity's health, death flag, busy lockers and a stack of animation requests, and raises
 * an event when each of them changes so other components and views can follow. ProduceAttack lets
 * this entity's effects change an attack it makes, and ReceiveAttack lets its effects change an
 * attack it takes before the damage is clamped into 0..MaxHealth. A positive hit that leaves
 * health at 0 calls Kill, which raises Killed before the entity is removed. Busy is a set of
 * locker objects rather than a flag, so several effects can hold it at once and each removes only
 * its own lock.
 */
using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

/// <summary>
/// Health, death, busy state, mana display and animation requests of an entity; attacks pass
/// through its effects here before the damage is applied.
/// </summary>
public class EntityStatus : EntityComponent
{
    public enum HighlightMode
    {
        None,
        Targetable,
        Targeted
    }

    public enum HighlightTargeter
    {
        Spell,
        Troop
    }

    public event Action<EntityStatus> Killed;
    public event Action<EntityStatus> HealthChanged;
    public event Action<EntityStatus, AttackData> ReceivedAttack;
    public event Action<ManaDisplayable> ManaDisplayDelegateChanged;
    public event Action<TileEntity, HighlightMode, HighlightTargeter> TargetedFromUIChanged;
    public event Action<EntityStatus> AnimationChanged;

    /// <summary>
    /// Each locker counts once because AddBusyLocker skips duplicates, so Busy stays true until
    /// every locker that added itself has removed itself.
    /// </summary>
    private readonly List<object> busyLockers = new List<object>();
    /// <summary>
    /// The last element is the one playing: PushAnimation appends and QueueAnimation inserts at
    /// index 0, so a queued stack plays only once every stack after it is removed.
    /// </summary>
    private readonly List<EntityAnimationStack> animations = new List<EntityAnimationStack>();
    private ManaDisplayable manaDisplay;
    /// <summary>
    /// Cleared only by ReleaseTargetable; nothing here sets it back to true.
    /// </summary>
    private bool targetable = true;

    public EntityStatus(EntityTemplate template)
    {
        // The entity starts at full health.
        MaxHealth = Health = template.hp;
    }

    public float Health { get; private set; }

    public float MaxHealth { get; private set; }

    public bool Dead { get; private set; }

    public HighlightMode Highlight { get; private set; }

    public float HealthRatio
    {
        // The guard avoids dividing by a MaxHealth of 0; for example 30 of 120 gives 0.25.
        get { return MaxHealth > 0f ? Mathf.Clamp01(Health / MaxHealth) : 0f; }
    }

    /// <summary>Health that makes the entity a target: 0 once dead or released, at least 1 when forced targetable.</summary>
    public float TargetableHealth
    {
        get
        {
            if (Dead || !targetable)
            {
                return 0f;
            }
            // A forced-targetable entity at 0.4 health reports 1, while a dead or released one
            // still reports 0 from the check above.
            return Template.forceTargetable ? Mathf.Max(1f, Health) : Health;
        }
    }

    /// <summary>How much defenders want to shoot this entity; 0 means never.</summary>
    public float Threat
    {
        // The template's threat counts only while the entity reports itself targetable.
        get { return Entity.Targetable ? Template.threat : 0f; }
    }

    public ManaDisplayable ManaDisplay
    {
        get { return manaDisplay; }
        set
        {
            // The event fires only on a real change, so assigning the same display again is
            // silent.
            if (manaDisplay != value)
            {
                manaDisplay = value;
                if (ManaDisplayDelegateChanged != null)
                {
                    ManaDisplayDelegateChanged(value);
                }
            }
        }
    }

    public bool Busy
    {
        get { return busyLockers.Count > 0; }
    }

    /// <summary>Busy because of something other than the asker.</summary>
    public bool BusyFor(object asker)
    {
        // Returns true at the first locker that is not the asker; for example, lockers {stun}
        // asked by the stun give false, while {stun, fall} give true, and no lockers give false.
        for (int i = 0; i < busyLockers.Count; i++)
        {
            if (busyLockers[i] != asker)
            {
                return true;
            }
        }
        return false;
    }

    public void AddBusyLocker(object locker)
    {
        if (!busyLockers.Contains(locker))
        {
            busyLockers.Add(locker);
        }
    }

    public void RemoveBusyLocker(object locker)
    {
        busyLockers.Remove(locker);
    }

    /// <summary>Takes the entity out of targeting, e.g. for a building being placed.</summary>
    public void ReleaseTargetable()
    {
        targetable = false;
    }

    public void SetHealth(float health)
    {
        // Out-of-range values are clamped and an unchanged value raises no event; this never
        // kills, even at 0, because only ReceiveAttack and Kill set Dead.
        float clamped = Mathf.Clamp(health, 0f, MaxHealth);
        if (clamped != Health)
        {
            Health = clamped;
            AnnounceHealthChanged();
        }
    }

    /// <summary>Raises the maximum health, keeping the health ratio, and tells the owner.</summary>
    public void SetMaxHealth(float maxHealth)
    {
        float from = MaxHealth;
        // The ratio is read before MaxHealth changes; for example, 50 of 100 followed by
        // SetMaxHealth(200) gives 100 of 200, and a negative maximum becomes 0 with health 0.
        float ratio = HealthRatio;
        MaxHealth = Mathf.Max(0f, maxHealth);
        Health = MaxHealth * ratio;
        AnnounceHealthChanged();
        // The owner is told only when the component has a parent entity.
        if (entity != null)
        {
            Owner.OnEntityMaxHealthBuffed(this, from, MaxHealth);
        }
    }

    public void ProduceAttack(AttackData attack)
    {
        // Production effects are skipped only when the damage info asks for it, and an attack
        // without damage info always goes through them.
        if (attack.DmgInfo == null || !attack.DmgInfo.ignoreProductionEffects)
        {
            Effects.ModifyProduceAttack(attack);
        }
    }

    /// <summary>Lets effects change the attack, then applies it; negative damage heals.</summary>
    public void ReceiveAttack(AttackData attack)
    {
        // A dead entity ignores attacks completely, raising no event.
        if (Dead)
        {
            return;
        }
        // Damage is read after the effects have run, so any change they make is what gets applied.
        Effects.ModifyReceiveAttack(attack);
        // Negative damage heals up to MaxHealth; an entity with MaxHealth 0 keeps its health but
        // still raises ReceivedAttack below.
        if (attack.Damage != 0f && MaxHealth > 0f)
        {
            Health = Mathf.Clamp(Health - attack.Damage, 0f, MaxHealth);
            TileLogger.Log(this, () => "Received " + attack.Damage + " " + attack.Type + " from " + attack.Attacker + " health=" + Health);
            AnnounceHealthChanged();
        }
        if (ReceivedAttack != null)
        {
            ReceivedAttack(this, attack);
        }
        // Only a positive hit kills, so a 0-damage or healing attack on an entity at 0 health
        // leaves it alive.
        if (Health <= 0f && MaxHealth > 0f && attack.Damage > 0f)
        {
            Kill();
        }
    }

    /// <summary>Marks the entity dead and removes it.</summary>
    public void Kill()
    {
        if (!Dead)
        {
            // Dead is set before Killed is raised, so handlers see it and a nested Kill call does
            // nothing.
            Dead = true;
            Health = 0f;
            if (Killed != null)
            {
                Killed(this);
            }
            // Removal comes after the listeners have run.
            Entity.Remove();
        }
    }

    public void SetHighlight(HighlightMode mode, HighlightTargeter targeter)
    {
        Highlight = mode;
        if (TargetedFromUIChanged != null)
        {
            TargetedFromUIChanged(Entity, mode, targeter);
        }
    }

    public EntityAnimationStack CurrentAnimation
    {
        get { return animations.Count > 0 ? animations[animations.Count - 1] : null; }
    }

    /// <summary>Plays this animation now, over any other.</summary>
    public EntityAnimationStack PushAnimation(AbilityAnimationType type, AbilityTemplate ability)
    {
        EntityAnimationStack stack = new EntityAnimationStack(this, type, ability);
        animations.Add(stack);
        AnnounceAnimationChanged();
        return stack;
    }

    /// <summary>Plays this animation once nothing else is requested.</summary>
    public EntityAnimationStack QueueAnimation(AbilityAnimationType type, AbilityTemplate ability)
    {
        EntityAnimationStack stack = new EntityAnimationStack(this, type, ability);
        // Index 0 is the bottom of the stack.
        animations.Insert(0, stack);
        AnnounceAnimationChanged();
        return stack;
    }

    public void RemoveAnimation(EntityAnimationStack stack)
    {
        // The event fires only when the stack was present.
        if (animations.Remove(stack))
        {
            AnnounceAnimationChanged();
        }
    }

    public override void PopulateViewComponents(GameObject go)
    {
        base.PopulateViewComponents(go);
        // This avoids adding a second view when the object already has one.
        if (go.GetComponent<EntityStatusView>() == null)
        {
            go.AddComponent<EntityStatusView>();
        }
    }

    private void AnnounceHealthChanged()
    {
        if (HealthChanged != null)
        {
            HealthChanged(this);
        }
    }

    private void AnnounceAnimationChanged()
    {
        if (AnimationChanged != null)
        {
            AnimationChanged(this);
        }
    }
}
