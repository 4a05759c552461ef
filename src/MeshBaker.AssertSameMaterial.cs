using System.Collections.Generic;
using UnityEngine;

public sealed partial class MeshBaker
{
	/// <summary>True when every renderer draws with the first one's material (shared, else own).</summary>
	private bool AssertSameMaterial(IList<SkinnedMeshRenderer> renderers)
	{
		if (renderers.Count == 0)
		{
			return true;
		}
		Material first = renderers[0].sharedMaterial ?? renderers[0].material;
		foreach (SkinnedMeshRenderer renderer in renderers)
		{
			if ((renderer.sharedMaterial ?? renderer.material) != first)
			{
				return false;
			}
		}
		return true;
	}
}
