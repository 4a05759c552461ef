/*
 * Provides random numbers for the tile world by extending SARandom with an empty seed array. Count
 * goes up once for each number drawn through GetNext. GetValue turns config ranges into values.
 */
using com.torvinex.wolf.config;

using System;

using UnityEngine;

public class TileRandom : SARandom
{
    TileWorld world;
	
	public bool Allowed = true;
	
	public TileRandom( TileWorld world ) : base( new int[0] )
	{
        this.world = world;
	}
	
	public int Count
	{
		get;
		private set;
	}
	
	public float GetValue( FloatRange range )
	{
		// When HasRange is false the result is 0, and max is raised to at least min, so min 5 with
		// max 2 calls Range(5, 5).
		return ConfigUtils.HasRange( range ) ? Range( range.min, Mathf.Max( range.min, range.max ) ) : 0;
	}
	
	public int GetValue( IntRange range )
	{
		return ConfigUtils.HasRange( range ) ? Range( range.min, Mathf.Max( range.min, range.max ) ) : 0;
	}

	protected override int GetNext()
    {
        Count++;

        return base.GetNext() ;
    }

    public void SetDebugCount( int value )
    {
        Count = value;
    }
}
