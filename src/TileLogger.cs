/*
 * Writes tile-world log lines through handlers that build the message lazily, so no string is
 * built while logging is off. A line is written only when Enabled is set, the handler returns
 * non-null and, for entity logs, the filter is empty or contains the entity. Navigation logs also
 * need NavEnabled.
 */
using System;
using System.Collections.Generic;

public class TileLogger
{
	public static bool Enabled = false;
	public static bool NavEnabled = true;

	public static readonly List<TileEntity> EntitiesFilter = new List<TileEntity>();

	public delegate string TileLogHandler();

	public static void Log( TileLogHandler handler )
	{
		if ( Enabled && handler != null )
		{
			string str = handler.Invoke();

			if ( str != null )
			{
				Logger.LogCh( "tileworld", str );
			}
		}
	}

	public static void Log( EntityComponent component, TileLogHandler handler )
	{
		Log( component.Entity, handler );
	}

	public static void Log( TileEntity entity, TileLogHandler handler )
	{
		if ( Enabled && handler != null )
		{
			// An empty filter lets every entity through; adding entities limits output to those
			// entities.
			if ( EntitiesFilter.Count == 0 || EntitiesFilter.Contains( entity ) )
			{
				string str = handler.Invoke();

				if ( str != null )
				{
					Logger.LogCh( "tileworld", entity + " " + str );
				}
			}
		}
	}

	public static void LogNav( EntityComponent component, TileLogHandler handler )
	{
		if ( NavEnabled )
		{
			// NavEnabled alone is not enough, because Log still checks Enabled.
			Log( component.Entity, handler );
		}
	}

	public static void LogNav( TileEntity entity, TileLogHandler handler )
	{
		if ( NavEnabled )
		{
			Log( entity, handler );
		}
	}
}
