/*
 * Tests whether the primary world's attacker mana lies inclusively in the requirement's manaRange.
 * While the mana display is alive its displayed value is used, otherwise the stored mana. The
 * result is false without a world, attacker state or range.
 */
using com.torvinex.wolf.config;

public class WorldManaPredicate : BasePredicate {
	public readonly ManaRequirement template = null;

	public WorldManaPredicate( ManaRequirement requirement ) : base( requirement ) {
		template = requirement;
	}

	public override bool Evaluate( RequirementContext context ) {
		if ( TileWorld.Primary != null && TileWorld.Primary.AttackerState != null ) {
			WorldAttackerState attackerState = TileWorld.Primary.AttackerState ;

			int mana;

			if ( attackerState.ManaDisplay != null && attackerState.ManaDisplay.IsAlive() )
			{
				mana = attackerState.ManaDisplay.GetDisplayedMana();
			} else
			{
				mana = attackerState.Mana;
			}

			return template.manaRange != null && template.manaRange.InRangeInclusive(mana);
		}

		return false;
	}
}
