/// <summary>Keeps a defence asleep (busy) until an enemy comes within its waking range.</summary>
public class EntitySleepingGuardEffect : EntityEffect
{
    private bool asleep;

    public EntitySleepingGuardEffect(EffectTemplate template) : base(template)
    {
    }

    public override void SetParent(TileEntity parent)
    {
        base.SetParent(parent);
        asleep = true;
        // The busy lock is held while asleep; the asleep flag makes WakeUp release it only once.
        Status.AddBusyLocker(this);
    }

    public override void Tick(float deltaTime)
    {
        if (asleep)
        {
            float range = EffectTemplate.sleepingGuardEffect.awakeRange;
            bool wake = false;
            // wake is reassigned for each entity visited, and the callback returns false once it
            // finds a targetable enemy.
            Tiles.ForEachEntityInRange(CenterPosition, -range, range, (t, d) =>
            {
                wake = t.Targetable && AssumedOwner.IsEnemy(t);
                return !wake;
            });
            if (wake)
            {
                WakeUp();
            }
        }
        // The base tick runs whether the guard is still asleep or not.
        base.Tick(deltaTime);
    }

    public override void ReceiveAttack(AttackData attackData)
    {
        // Any positive damage wakes the guard, whatever the distance.
        if (attackData.Damage > 0f)
        {
            WakeUp();
        }
    }

    private void WakeUp()
    {
        if (asleep)
        {
            asleep = false;
            Status.RemoveBusyLocker(this);
        }
    }

    public override void OnRemoved()
    {
        base.OnRemoved();
        // Waking on removal releases the busy lock, so it is not left on the entity.
        WakeUp();
    }
}
