/*
 * On attaching to an entity, fills every absorb-spell-cast effect already on that entity up to its
 * maximum stacks.
 */
using com.torvinex.wolf.config;

public class EntityAbsorbSpellBoostEffect: EntityEffect
{
	public EntityAbsorbSpellBoostEffect(EffectTemplate effectTemplate)
		: base(effectTemplate)
	{
	}

	public override void SetParent(TileEntity parent)
	{
		base.SetParent(parent);
		var allAbsorbs = parent.Effects.List.FindAll(x => x is EntityAbsorbSpellCastEffect);
		foreach(var e in allAbsorbs)
		{
			var eff = e as EntityAbsorbSpellCastEffect;
			eff.BoostStacksToFull();
		}
	}
}
