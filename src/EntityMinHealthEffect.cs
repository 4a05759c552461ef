/// <summary>Keeps the entity from dropping below a minimum health while it lasts.</summary>
public class EntityMinHealthEffect : EntityEffect
{
    public EntityMinHealthEffect(EffectTemplate template) : base(template)
    {
    }

    public override void ReceiveAttack(AttackData attackData)
    {
        float floor = EffectTemplate.minHealth.minHealth;
        if (attackData.Damage > 0f && Status.Health - attackData.Damage < floor)
        {
            attackData.Damage = UnityEngine.Mathf.Max(0f, Status.Health - floor);
        }
    }
}
