/*
 * Tests whether a trigger variable in the primary world, read by key, lies within the range, with
 * both bounds included: range 2 to 5 accepts 5.
 */
using com.torvinex.wolf.config;

public class WorldVariablePredicate : BasePredicate {
	public readonly WorldVariableRequirement template = null;

	public WorldVariablePredicate( WorldVariableRequirement requirement ) : base ( requirement ) {
		template = requirement;
	}

	public override bool Evaluate( RequirementContext context ) {
		TileWorld world = TileWorld.Primary ;
		FloatRange range = template.range ;

		if ( world == null || range == null )
		{
			return false;
		}

		float varValue = world.Triggers.GetVariable( template.key ) ;

		return varValue >= range.min && varValue <= range.max ;
	}
}
