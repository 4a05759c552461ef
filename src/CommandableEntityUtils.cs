/*
 * Decides whether a squad can take player commands and builds the tag used to address it. The
 * squad's sample troop is searched for the first passive effect carrying a bomb runner effect, and
 * that effect plus the squad id yields the tag. A squad with no sample troop or no such effect
 * gets a null tag and counts as not commandable.
 */
using com.torvinex.wolf.config;

using System ;

public static class CommandableEntityUtils
{
	public static bool IsCommandable( this Squad squad )
	{
		return !string.IsNullOrEmpty( GetCommandableTag( squad ) ) ;
	}

	public static string GetCommandableTag( this Squad squad )
	{
		TroopTemplate squadTroopTemplate = squad.SampleTroop;

		if ( squadTroopTemplate != null )
		{
			EffectTemplate effectTemplate = FindCommandableEffect( squadTroopTemplate );

			// With squad Id 7 and a bomb runner effect, the tag is "7-effect-bomb".
			return effectTemplate != null ? GetCommandableTag( effectTemplate, squad.Id ) : null ;
		}

		return null;
	}

	static EffectTemplate FindCommandableEffect( TroopTemplate troop )
	{
		// Array.Find returns the first matching effect in array order, or null if none match.
		return
			Array.Find( troop.passiveEffects, e => GetCommandableType( e ) != CommandableEntityType.None ) ;
	}

	static CommandableEntityType GetCommandableType( EffectTemplate effTemplate )
	{
		if ( effTemplate != null && effTemplate.bombRunnerEffect != null )
		{
			return CommandableEntityType.Location ;
		}

		return CommandableEntityType.None;
	}

	public static string GetCommandableTag( EffectTemplate effTemplate, int inputId )
	{
		if ( effTemplate != null && effTemplate.bombRunnerEffect != null )
		{
			return inputId + "-effect-bomb";
		}

		return null;
	}
}
