/// <summary>
/// Defines the LOD thresholds for models and shaders.
/// </summary>
public static class LODEvaluator
{
	private const ELODLevel DefaultLightingLOD = ELODLevel.Low;
	private const ELODLevel DefaultAnimationLOD = ELODLevel.High;
	
	public static ELODLevel EvaluateLighting()
	{
		ELODLevel lodLevel = DefaultLightingLOD;

		// The switch has no cases, so EvaluateLighting returns Low on every platform.
		switch (UnityEngine.Application.platform) {
		}
		
		return lodLevel;
	}
	
	public static ELODLevel EvaluateWater()
	{
		// Water uses the same level as lighting, which is currently Low.
		return EvaluateLighting();
	}
	
	public static ELODLevel EvaluateAnimation()
	{
		ELODLevel lodLevel = DefaultAnimationLOD;
		return lodLevel;
	}
}
