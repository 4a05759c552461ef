using com.torvinex.wolf.config;

/// <summary>
/// A timed or permanent effect on an entity, made from an effect template. Subclasses change the
/// attacks the entity makes or takes, its resistances or its behaviour while they last.
/// </summary>
public class EntityEffect : EntityComponent
{
    public readonly EffectTemplate EffectTemplate;

    public CastData CastData;
    public int StackGroup;
    public int SortSubIndex;

    /// <summary>Seconds left; a negative value means the effect lasts until removed.</summary>
    public float timeLeft = -1f;

    private bool timeSet;

    public EntityEffect(EffectTemplate effectTemplate)
    {
        EffectTemplate = effectTemplate;
    }

    public int Priority
    {
        get { return EffectTemplate != null ? EffectTemplate.priority : 0; }
    }

    public string StackKey
    {
        get { return EffectTemplate != null ? EffectTemplate.stackKey : null; }
    }

    public bool IsRemoved { get; private set; }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        if (!timeSet && EffectTemplate != null && ConfigUtils.HasRange(EffectTemplate.effectTime))
        {
            SetTimeLeft(World.Random.GetValue(EffectTemplate.effectTime));
        }
    }

    public void SetTimeLeft(float seconds)
    {
        timeSet = true;
        timeLeft = seconds;
    }

    public override void Tick(float deltaTime)
    {
        if (timeLeft >= 0f)
        {
            timeLeft -= deltaTime;
            if (timeLeft <= 0f)
            {
                timeLeft = 0f;
                Remove();
            }
        }
    }

    /// <summary>Takes the effect off its entity.</summary>
    public void Remove()
    {
        if (entity != null)
        {
            Effects.RemoveEffect(this);
        }
    }

    public override void OnRemoved()
    {
        IsRemoved = true;
    }

    public virtual void ProduceAttack(AttackData attackData)
    {
    }

    public virtual void ReceiveAttack(AttackData attackData)
    {
    }

    /// <summary>Combines this effect's resistance to the damage type with the running total.</summary>
    public virtual float GetResistance(string resistType, float current)
    {
        return current;
    }

    /// <summary>Combines this effect's resistance to effects of the stack key with the running total.</summary>
    public virtual float GetEffectResistance(string stackKey, float current)
    {
        return current;
    }

    /// <summary>Changes the mana the entity gives off when destroyed.</summary>
    public virtual int GetManaProduced(int current)
    {
        return current;
    }

    public override string ToString()
    {
        return GetType().Name + (EffectTemplate != null ? ":" + EffectTemplate.id : string.Empty);
    }
}
