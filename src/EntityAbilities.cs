/*
 * Runs an entity's abilities: one AbilityState per template ability, with at most one of them
 * active at a time. Tick scales time by CastSpeedMultiplier, cancels a pre-cast when the entity is
 * busy or the target stops being targetable, tries to auto-cast on the navigation target, and then
 * ticks the states. Starting a cast sets the active state and adds a busy locker. Each state's
 * callbacks send the finished cast to the world's caster; after post-cast they clear the active
 * state, drop one-time states and chain the next auto-cast. Custom abilities run as temporary
 * one-time states.
 */
using UnityEngine;
using com.torvinex.wolf.config;
using System.Linq;
using System;
using System.Collections.Generic;

public class EntityAbilities : EntityComponent
{
    public event Action<AbilityTemplate, CastData> OnStartCast;
    public event Action<AbilityTemplate, CastData> Casted;
    public event Action<AbilityTemplate> OnCancelCast;

    readonly List<AbilityState> AbilityStates = new List<AbilityState>();
    AbilityState activeState;

    public AbilityTemplate PrimaryAbility { get; private set; }
    public float CastSpeedMultiplier = 1f;

    public float RangeMultiplier = 1f;
    public bool CanAutoCast = true;

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);

        foreach (var ability in parent.Template.abilities)
        {
            if(ability == null)
            {
                continue;
            }

            AddAbilityState(ability);

            // The first non-null ability becomes primary unless a later one is tagged Primary; if
            // several are tagged, the last wins, so [A, B(Primary), C(Primary)] gives C.
            if(PrimaryAbility == null || ability.tags.Contains(AbilityTag.Primary))
            {
                PrimaryAbility = ability;
            }
        }
    }

    public float PrimaryRange
    {
        get
        {
            return GetMaxRange(PrimaryAbility);
        }
    }

    public float GetMaxRange(AbilityTemplate ability)
    {
        if (ability != null && ability.range != null)
        {
            // Takes the larger of the two bounds, scaled by RangeMultiplier. Returns 0 when the
            // ability or its range is missing, which IsTargetInRangeForAbility treats as out of
            // range.
            return Mathf.Max(ability.range.min, ability.range.max) * RangeMultiplier;
        }
        else
        {
            return 0f;
        }
    }

    public bool Casting
    {
        get
        {
            return activeState != null && activeState.Casting;
        }
    }

    public float CastingLeft
    {
        get { return activeState != null ? activeState.preCastingLeft : 0f; }
    }

    public float PostCastingLeft
    {
        get { return activeState != null ? activeState.postCastingLeft : 0f; }
    }

    public void CancelCurrent()
    {
        if (activeState != null)
        {
            CancelUseState(activeState);
        }
    }

    public bool HasAbilities
    {
        get { return AbilityStates.Count > 0; }
    }

    AbilityState AddAbilityState(AbilityTemplate ability)
    {
        var state = new AbilityState(ability);
        state.CastFinished = OnCastFinished;
        state.PostCastFinished = OnPostCastFinished;
        AbilityStates.Add(state);
        state.SetParent(entity);
        return state;
    }

    public void OverridePrimaryAbility(AbilityTemplate ability)
    {
        // Releases the mana display if one of this component's states holds it, so the new state's
        // SetParent can claim it.
        if(Status.ManaDisplay is AbilityState)
        {
            foreach (var abilityState in AbilityStates)
            {
                if(Status.ManaDisplay == abilityState)
                {
                    Status.ManaDisplay = null;
                    break;
                }
            }
        }

        CancelCurrent();
        // The old primary state is found before the list is cleared, so the new state takes over
        // its cooldown and recovery.
        var primaryState = FindAbilityState(PrimaryAbility);
        // Every state is dropped, not only the primary one, which leaves just the new ability.
        AbilityStates.Clear();
        var newState = AddAbilityState(ability);
        
        PrimaryAbility = ability;

        if(primaryState != null)
        {
            newState.cooldownLeft = primaryState.cooldownLeft;
            newState.postCastingLeft = primaryState.postCastingLeft;
        }
    }

    public bool CanUse(AbilityTemplate ability)
    {
        // Same test as AbilityState.UsableNow; false for an ability this component has no state
        // for.
        var state = FindAbilityState(ability);
        return state != null && !state.Casting && state.cooldownLeft <= 0f;
    }

    public bool IsTargetInRangeForAbility(TileEntity target, AbilityTemplate ability)
    {
        float maxRange = GetMaxRange(ability);
        if (maxRange > 0f && target != null)
        {
            var range = ability.range;
            float distance = Position.GetDistanceToOuter(target);
            // The minimum is unscaled while the maximum is scaled. Range 2 to 6 with multiplier
            // 1.5 accepts distances 2 through 9, and a minimum of 0 or less means no lower bound.
            return (range.min <= 0f || distance >= range.min) && distance <= maxRange;
        }
        return false;
    }

    public override void Tick(float deltaTime) 
    {
        int abilityCount = AbilityStates.Count;
        if (abilityCount == 0)
        {
            return;
        }

        // A multiplier of 2 runs pre-cast, post-cast and cooldown twice as fast.
        deltaTime *= CastSpeedMultiplier;
        bool busy = Status.BusyFor(this);

        // Only the pre-cast can be interrupted here; once the post-cast has started, the cast runs
        // to its end.
        if(activeState != null && activeState.postCastingLeft <= 0f)
        {
            if(busy || !activeState.TargetIsTargetable)
            {
                CancelUseState(activeState);
            }
        }

        if (!busy && CanAutoCast)
        {
            TryAutoCastAbility();
        }

        // With suspendAbilityWhileBusy set, a busy entity's timers freeze, cooldowns included.
        if (!busy || !Config.Shared.battleConfig.suspendAbilityWhileBusy)
        {
            var stateCount = AbilityStates.Count;
            // Reverse order keeps indices valid when a state's tick ends a one-time cast and
            // removes that state from the list.
            for (int i = stateCount - 1; i >= 0; --i)
            {
                AbilityStates[i].Tick(deltaTime);
            }
        }
    }

    private void TryAutoCastAbility()
    {
        var navigation = Entity.Navigation;
        if (navigation != null)
        {
            // The navigation target is refreshed first so TargetEntity is current for this tick.
            navigation.RefreshTarget();
        }

        var target = TargetEntity;
        if (target != null && target.Targetable
            && activeState == null)
        {
            int count = AbilityStates.Count;
            // List order sets priority: states are tried in turn and the loop stops as soon as one
            // is active. States on cooldown or mid-cast are skipped by StartUseState.
            for (int i = 0; i < count; ++i)
            {
                var ability = AbilityStates[i];
                if (ability.CanAutoCast)
                {
                    var ab = ability.Ability;
                    if (IsTargetInRangeForAbility(target, ab))
                    {
                        Position.FaceToTarget();
                        StartUseState(ability, TargetEntity);
                    }
                    if (activeState != null)
                    {
                        break;
                    }
                }
            }
        }
    }

    AbilityState FindAbilityState(AbilityTemplate ability)
    {
        return AbilityStates.Find(a => a.Ability == ability);
    }

    void CancelUseState(AbilityState state)
    {
        // States that are not casting are ignored, and the busy locker is released only when the
        // cancelled state was the active one.
        if (state.Casting)
        {
            state.Cancel();

            if (activeState == state)
            {
                activeState = null;
                Status.RemoveBusyLocker(Abilities);
            }

            if(OnCancelCast != null)
            {
                OnCancelCast(state.Ability);
            }
        }
    }

    void StartUseState(AbilityState state, TileEntity target)
    {
        if (state.UsableNow)
        {
            // The cast aims at the target's CenterPosition at the moment the cast starts.
            StartUseState(state, new CastData(Entity, target, target.CenterPosition));
        }
    }

    void StartUseState(AbilityState state, CastData data)
    {
        if (state.UsableNow)
        {
            // The previous state is stopped with Cancel alone, so OnCancelCast is not raised for
            // it.
            if (activeState != null)
            {
                activeState.Cancel();
            }
            // activeState and the busy locker are set before StartCast because a cast with zero
            // cast and post-cast time finishes inside StartCast, and OnPostCastFinished must find
            // this state active. In that case OnStartCast is raised after the cast has already
            // ended.
            activeState = state;
            Status.AddBusyLocker(Abilities);

            state.StartCast(data);

            OnStartCastAbility(state.Ability, data);
        }
    }

    void OnCastFinished(AbilityState state, CastData castData)
    {
        Caster.Cast(state.Ability, castData);
    }

    void OnPostCastFinished(AbilityState state, CastData castData)
    {
        if (activeState == state)
        {
            activeState = null;
            Status.RemoveBusyLocker(Abilities);

            // One-time states exist for a single cast, so they leave the list once that cast ends.
            if (state.OneTimeCast)
            {
                AbilityStates.Remove(state);
            }

            // The next auto-cast is tried immediately instead of waiting for the next Tick.
            if(!Status.BusyFor(this))
            {
                TryAutoCastAbility();
            }
        }
        else
        {
            // Reached by a state that is no longer activeState, such as one handed to
            // CustomAbilityCastingTask.
            Logger.Warn("Ability state finished post casting where it is not active.");
        }
    }

    public override void PopulateViewComponents(GameObject go)
    {
        base.PopulateViewComponents(go);
        go.AddComponent<EntityAbilityView>();
    }

    public bool CanCastToTarget(TileEntity target, AbilityTemplate ability)
    {
        return ability != null
            && CanCastToTarget(target, ability.targets, ability.targetableFlags, ability.notTargetableFlags, ability.ignoreTargetability)
            && (ability.stealTowerSpell == null || CanStealSpellFrom(target));
    }

    private bool CanStealSpellFrom(TileEntity target)
    {
        // Stealing requires the target's TitanJunction to hold a Titan that is not tagged
        // noSpellTowerSteal.
        return target.TitanJunction != null
            && target.TitanJunction.Titan != null
            && !target.TitanJunction.Titan.tags.Contains("noSpellTowerSteal");
    }

    public bool CanCastToTarget(TileEntity target, AbilityTargets[] targetTypes, string[] requiredTags = null, string[] notTags = null, bool ignoreTargetability = false)
    {
        // ignoreTargetability skips only the Targetable flag; owner rules and tags still apply.
        if ((target == null) || (!ignoreTargetability && !target.Targetable) || !MatchesTargetOwnerRequirements(target, targetTypes))
        {
            return false;
        }

        return MatchesTargetableTags(target, requiredTags, notTags);
    }

    public bool MatchesTargetOwnerRequirements(TileEntity target, AbilityTargets[] targetTypes)
    {
        bool result = true;

        // Uses AssumedOwner, not Owner, to decide between enemy and friendly.
        bool isEnemyTarget = AssumedOwner.IsEnemy(target);

        if (isEnemyTarget)
        {
            // An empty targetTypes allows any enemy, whereas on the friendly side an empty list
            // rejects everything because Friendly is missing.
            if (targetTypes.Length > 0 && Array.IndexOf(targetTypes, AbilityTargets.Enemy) < 0)
            {
                result = false;
            }
            else if (entity == target) // Without this extra check, a cast by an enemy troop could also target itself, since both Self and Enemy flags are set
            {
                result = false;
            }
        }
        else
        {
            if (!targetTypes.Contains(AbilityTargets.Friendly))
            {
                result = false;
            }

            // Self overrides a missing Friendly, so targetTypes [Self] gives true for the entity's
            // own non-enemy self.
            if((entity == target) 
                && targetTypes.Contains(AbilityTargets.Self))
            {
                result = true;
            }
        }
        return result;
    }

    public bool MatchesTargetableTags(TileEntity target, string[] requiredTags, string[] notTags)
    {
        return target.HasAnyOptionalTag(requiredTags) && !target.HasAnyTag(notTags);
    }

    public void TryCastAbility(AbilityTemplate ability, CastData castData)
    {
        bool castingDefaultAbility = false;

        // Searches from the end. A matching state is used even if StartUseState refuses it, so a
        // state that is casting or on cooldown gives no cast and no custom fallback.
        for (int i = AbilityStates.Count - 1; i >= 0; --i)
        {
            var state = AbilityStates[i];
            if(state.Ability == ability)
            {
                castingDefaultAbility = true;
                this.StartUseState(state, castData);
                break;
            }
        }

        if(castingDefaultAbility == false)
        {
            CastCustomAbility(ability, castData, false);
        }
    }

    public void CastCustomAbility(AbilityTemplate ability, CastData castData, bool canContinueCastingCurrent = false)
    {
        //Finish current cast if the custom ability can take over and its still casting
        if(canContinueCastingCurrent &&
            activeState != null && activeState.Casting)
        {
            // The still-casting state is handed to a task that ticks it separately, so its effect
            // still lands while the custom ability becomes the active one.
            this.StartTask(CustomAbilityCastingTask(activeState, this));
            AbilityStates.Remove(activeState);
            activeState = null;
        }       

        var abilityState = AddAbilityState(ability);
        // A fresh state is always UsableNow, so StartUseState starts it and cancels any state
        // still active.
        abilityState.OneTimeCast = true;
        this.StartUseState(abilityState, castData);           
    }

    System.Collections.IEnumerator CustomAbilityCastingTask(AbilityState abilityState, EntityAbilities entityAbilities)
    {
        // The first tick comes on the next step, and ticking stops once the pre-cast drops below
        // zero. The task follows Tick's busy rule and speed scaling.
        yield return null;
        while(abilityState.preCastingLeft >= 0)
        {
            bool busy = entityAbilities.Status.BusyFor(entityAbilities);

            if (!busy || !Config.Shared.battleConfig.suspendAbilityWhileBusy)
            {
                abilityState.Tick(World.TickDeltaTime * CastSpeedMultiplier);
            }

            yield return null;
        }
    }

    public void CastCustomAbilityImmediately(AbilityTemplate ability, CastData castData)
    {
        // No state, timers or busy locker are used: OnStartCast is raised and the ability is cast
        // at once.
        OnStartCastAbility(ability, castData);
        Caster.Cast(ability, castData);
    }

    void OnStartCastAbility(AbilityTemplate ability, CastData castData)
    {
        if (OnStartCast != null)
        {
            OnStartCast(ability, castData);
        }
    }

    public void OnCastedAbility(AbilityTemplate ability, CastData castData)
    {        
        if (Casted != null)
        {
            Casted(ability, castData);
        }
    }
}
