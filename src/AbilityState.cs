/*
 * Tracks one ability's cast as three countdowns (pre-cast, post-cast and cooldown), all advanced
 * by Tick. StartCast pushes an animation and begins the pre-cast. When the pre-cast runs out,
 * CastFinished releases the ability and the cooldown starts. When the post-cast ends, the
 * animation is popped and PostCastFinished is raised. A phase with zero time completes inside the
 * same call, and the cooldown also drives the mana bar.
 */
using System;
using com.torvinex.wolf.config;
using System.Linq;

class AbilityState : EntityComponent, ManaDisplayable
{
    const int ManaMultiplier = 100;

    public AbilityTemplate Ability { get; private set; }
    public Action<AbilityState, CastData> CastFinished;
    public Action<AbilityState, CastData> PostCastFinished;
    public bool CanAutoCast = false;
    public bool OneTimeCast = false;

    public float preCastingLeft = -1f;
    public float postCastingLeft = -1f;
    public float cooldownLeft;
    CastData castData;

    EntityAnimationStack animationStack;

    public event Action ManaChanged;

    public AbilityState(AbilityTemplate ability)
    {
        this.Ability = ability;
        CanAutoCast = !ability.tags.Contains(AbilityTag.ManualCast);
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        if (Ability.manaBar != ManaBarMode.None
            && Ability.cooldown > 0f)
        {
            // Only the first qualifying state claims the entity's mana display, and only while the
            // entity's ability component allows auto-casting.
            if (Abilities.CanAutoCast && Status.ManaDisplay == null)
            {
                Status.ManaDisplay = this;
            }
        }
    }

    public bool Casting
    {
        get
        {
            return preCastingLeft > 0 || postCastingLeft > 0;
        }
    }

    public bool UsableNow
    {
        get
        {
            return !Casting && cooldownLeft <= 0f;
        }
    }

    public void StartCast(CastData castData)
    {
        this.castData = castData;

        if (animationStack != null)
        {
            animationStack.Pop();
        }
        animationStack = Status.PushAnimation(Ability.troopAnimation, Ability);

        // A pre-cast that is still running is kept rather than reset to castTime.
        if (preCastingLeft <= 0)
        {
            preCastingLeft = Ability.castTime;
        }
        
        if (preCastingLeft <= 0)
        {
            FinishPreCast();
        }
    }

    public void Cancel()
    {
        preCastingLeft = postCastingLeft = -1f;

        if (animationStack != null)
        {
            animationStack.Pop();
            animationStack = null;
        }
    }

    public override void Tick(float deltaTime)
    {
        // Only one phase counts down per tick, so when the pre-cast ends the post-cast starts
        // counting on the next tick, and any overshoot below zero is dropped. The cooldown counts
        // down alongside either phase.
        if (preCastingLeft > 0)
        {
            preCastingLeft -= deltaTime;
            if (preCastingLeft <= 0)
            {
                FinishPreCast();
            }
        }
        else if (postCastingLeft > 0)
        {
            postCastingLeft -= deltaTime;
            if (postCastingLeft <= 0)
            {
                FinishPostCast();
            }
        }

        if (cooldownLeft > 0)
        {
            cooldownLeft -= deltaTime;

            if (ManaChanged != null)
            {
                ManaChanged();
            }
        }
    }

    /// <summary>
    /// Reads castData, so it only gives an answer between StartCast and FinishPostCast.
    /// </summary>
    public bool TargetIsTargetable
    {
        get
        {
            //Self casted spells dont care about targettable status
            if (castData.Target.Targetable == false && castData.Target != castData.Producer)
            {
                return false;
            }

            if (castData.Target.HasAnyTag(Ability.notTargetableFlags))
            {
                return false;
            }

            return true;
        }
    }

    void FinishPreCast()
    {
        postCastingLeft = Ability.postCastTime;
        // The cooldown starts when the effect is released, so it overlaps the post-cast.
        cooldownLeft = Ability.cooldown;
        if (CastFinished != null)
        {
            CastFinished(this, castData);
        }
        if (postCastingLeft <= 0)
        {
            FinishPostCast();
        }
    }

    void FinishPostCast()
    {
        // castData is cleared before the callback runs and the handler gets the saved copy, so a
        // new cast started from inside the handler keeps its own data.
        var cd = castData;
        castData = null;

        if (animationStack != null)
        {
            animationStack.Pop();
            animationStack = null;
        }

        if (PostCastFinished != null)
        {
            PostCastFinished(this, cd);
        }
    }

    public int Mana
    {
        get
        {
            // The cast to int happens before the multiply, so mana moves in whole seconds:
            // cooldown 3 with 1.4 left gives (int)1.6 = 1, which is 100 of 300.
            return (int)(Ability.cooldown - cooldownLeft) * ManaMultiplier;
        }
    }

    public int MaxMana
    {
        get
        {
            return (int)Ability.cooldown * ManaMultiplier;
        }
    }
}
