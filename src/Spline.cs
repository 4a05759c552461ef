/*
 * Evaluates uniform Catmull-Rom curves over 2D point paths. The index-based wrappers take a
 * fractional progress: its integer part picks the segment and its fraction is t inside it. They
 * choose four control points by clamping, wrapping or extrapolating at the ends, then call the
 * Vector2 evaluator. The array overloads sample a whole path at subdivs points per segment.
 */
using UnityEngine;

public static class Spline
{
	/// <summary>
	/// Missing neighbours at the ends are extrapolated along the current segment, scaled by the
	/// undershoot and overshoot factors. For path (0,0),(1,0) at progress 0.5 this gives g0=(-1,0)
	/// and p2=(2,0), and the result is (0.5,0).
	/// </summary>
	public static Vector2 CatmullRomWithOvershoot(Vector2[] path, float progress, float linearUndershoot=1, float linearOvershoot=1)
	{
		int pathStartIndex = Mathf.FloorToInt( progress );
		
		int lastIndex = path.Length-1;
		
		Vector2 p0 = path[ Mathf.Clamp( pathStartIndex, 0, lastIndex ) ];
		Vector2 p1 = path[ Mathf.Clamp( pathStartIndex+1, 0, lastIndex ) ];
		
		Vector2 g0;
		
		Vector2 lastLine = p1-p0;
		
		if(pathStartIndex<=0)
		{
			g0 = p0 - lastLine * linearUndershoot;
		}
		else
		{
			g0 = path[pathStartIndex-1];
		}
		
		Vector2 p2;
		
		if(pathStartIndex+2 >= path.Length)
		{
			p2 = p1 + lastLine * linearOvershoot;
		}
		else
		{
			p2 = path[pathStartIndex+2];
		}
		
		return CatmullRom( g0, p0, p1, p2, progress - pathStartIndex );
	}
	
	public static Vector2 CatmullRomLoop(Vector2[] path, float progress, int firstLoopElement=0)
	{
		int pathStartIndex = Mathf.FloorToInt( progress );
		
		int effectivePathSize = path.Length - firstLoopElement;
		
		// Points before firstLoopElement are excluded from the loop. Indices wrap modulo the
		// remaining count: with 4 loop points, progress 3.5 uses loop indices 2,3,0,1. Adding
		// effectivePathSize-1 keeps the first index non-negative when progress is 0 or more.
		return CatmullRom( path[firstLoopElement+(pathStartIndex + effectivePathSize-1)%effectivePathSize],
		                   path[firstLoopElement+(pathStartIndex)%effectivePathSize],
		                   path[firstLoopElement+(pathStartIndex + 1)%effectivePathSize],
		                   path[firstLoopElement+(pathStartIndex + 2)%effectivePathSize], progress - pathStartIndex );
	}
	
	public static Vector2 CatmullRom(Vector2[] path, float progress)
	{
		int pathStartIndex = Mathf.FloorToInt( progress );
		
		int lastIndex = path.Length-1;
		
		// Clamping repeats the end points. Progress 0 yields path[0], and progress past the end
		// yields the last point for any t.
		return CatmullRom(path[ Mathf.Clamp( pathStartIndex-1, 0, lastIndex ) ], path[ Mathf.Clamp( pathStartIndex, 0, lastIndex ) ],
						  path[ Mathf.Clamp( pathStartIndex+1, 0, lastIndex ) ], path[ Mathf.Clamp( pathStartIndex+2, 0, lastIndex ) ]
						  , progress - pathStartIndex );
	}

	public static float CatmullRom( float p0, float p1, float p2, float p3, float t )
	{
		float t2 = t*t;
		float t3 = t2*t;
		
		// Gives p1 at t=0 and p2 at t=1, since the p0 and p3 terms cancel at both ends.
		return 0.5f *   ( ( 2 * p1 ) +
		                 ( -p0 + p2 ) * t +
		                 ( 2*p0 - 5*p1 + 4*p2 - p3 ) * t2 +
		                 ( -p0 + 3*p1- 3*p2 + p3 ) * t3 );
	}
	
	
	// p0: Ponto inicial - 1
	// p1: Ponto inicial 
	// p2: Ponto final 
	// p3: Ponto final + 1 
	public static Vector2 CatmullRom( Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t )
	{
		float t2 = t*t;
		float t3 = t2*t;
		
		return 0.5f *   ( ( 2 * p1 ) +
		                 ( -p0 + p2 ) * t +
		                 ( 2*p0 - 5*p1 + 4*p2 - p3 ) * t2 +
		                 ( -p0 + 3*p1- 3*p2 + p3 ) * t3 );
	}	
	
	public static float CatmullRomDerivative( float p0, float p1, float p2, float p3, float t )
	{
		float t2 = t*t;
		
		// Derivative of the same cubic in t. At t=0 it equals (p2-p0)/2.
		return 0.5f *   (   ( -3*p0 + 9*p1 - 9*p2 + 3*p3 ) * t2 +
		                 ( 4*p0 - 10*p1 + 8*p2 - 2*p3 ) * t +
		                 ( -p0 + p2 ) );
	}
	
	public static Vector2 CatmullRomDerivative( Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3, float t )
	{
		float t2 = t*t;
		
		return 0.5f *   (   ( -3*p0 + 9*p1 - 9*p2 + 3*p3 ) * t2 +
		                 ( 4*p0 - 10*p1 + 8*p2 - 2*p3 ) * t +
		                 ( -p0 + p2 ) );
	}

	public static Vector2[] CatmullRom( Vector2[] line, int subdivs )
	{
		if(line==null)
		{
			return null;
		}
		if( line.Length < 1)
		{
			return null;	
		}
		
		// Each input point is followed by subdivs-1 interpolated samples, and a copy of the last
		// point closes the array. For example, 3 points with subdivs 2 give 7 entries.
		Vector2[] nl = new Vector2[ Mathf.FloorToInt( line.Length * subdivs ) + 1 ];
		
		#region Catmul-Rom approximation using the middle points as control
		
		float step = 1.0F/(float)subdivs;
		
		Vector2 p0 = line[0];
		// p0 starts equal to p1, and p3 stops advancing once i+2 passes the end. Both ends
		// therefore use repeated end points as controls.
		Vector2 p1 = line[0];
		Vector2 p2 = line[ Mathf.Min( 1 , line.Length - 1 ) ];
		Vector2 p3 = line[ Mathf.Min( 2 , line.Length - 1 ) ];
		
		int i;
		int j = 0;

		for (i = 0; i < line.Length ; i++)
		{
			if( i+2 < line.Length )
			{
				p3 = line[i+2];
			}

			int   endIndex = j + subdivs;

			//Apppend the original line:
			nl[j++] = line[i];
			
			float startT = step; 
			
			//Calculates the Catmull-Rom between p1 and p2
			while(j < endIndex)
			{
				nl[j++] = CatmullRom( p0, p1, p2, p3, startT );
				startT += step;
			}

			p0 = p1;
			p1 = p2;
			p2 = p3;
		}

		nl[j] = line[line.Length-1];
		
		#endregion Catmul-Rom approximation using the middle points as control
		
		return nl;
	}

	public static Vector2[] CatmullRomDerivative( Vector2[] line, int subdivs )
	{
		// Unlike the point sampler, this needs at least 2 points and subdivs of 1 or more.
		if(line==null || line.Length<2 || subdivs<1)
		{
			return null;
		}
		
		Vector2[] nl = new Vector2[Mathf.FloorToInt(line.Length*subdivs)+1];
		
		#region Catmul-Rom approximation using the middle points as control
		
		float step = 1.0F / (float)subdivs;
		
		Vector2 p0 = line[0];
		Vector2 p1 = line[0];
		Vector2 p2 = line[ Mathf.Min( 1 , line.Length - 1 ) ];
		Vector2 p3 = line[ Mathf.Min( 2 , line.Length - 1 ) ];
		
		int i;
		int j = 0;

		float value = 1.0f;
		
		for (i=0; i < line.Length ; i++)
		{
			if( i+2 < line.Length )
			{
				p3 = line[i+2];
			}
			
			int   endIndex = j + subdivs;

			value = 0;
			//Calculates the Catmull-Rom between p1 and p2
			while(j < endIndex)
			{
				nl[j++] = CatmullRomDerivative(p0,p1,p2,p3,value);
				value+=step;
			}

			p0 = p1;
			p1 = p2;
			p2 = p3;
		}
		
		// The closing entry uses the t reached by the last segment, about 1, with the control
		// points already shifted past it.
		nl[j++] = CatmullRomDerivative(p0,p1,p2,p3,value);
		
		#endregion Catmul-Rom approximation using the middle points as control
		
		return nl;
	}     
	
	public static float SmoothStep( float t )
	{
		// Maps 0 to 0, 0.5 to 0.5 and 1 to 1, with zero slope at both ends.
		return t*t*(3.0f-2.0f*t);
	}
	
	public static float SmoothStepIn( float t )
	{
		// Has zero slope only at 0. 0.5 maps to 0.3125, 1 maps to 1, and the slope at 1 is 1.5.
		return t*t*( 3.0f - t ) * 0.5f;
	}
}
