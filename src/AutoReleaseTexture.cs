/*
 * Shows a Texture2D as a renderer's material main texture, and asks to be destroyed once that
 * texture has been replaced.
 */
using UnityEngine;

public class AutoReleaseTexture : AutoReleaseBase<Texture2D, Renderer>
{
	protected override void SetOnContainer(Renderer container, Texture2D resource)
	{
		container.material.mainTexture = resource;
	}

	protected override bool ShouldDestroy(Renderer container, Texture2D resource)
	{
		return container && container.material.mainTexture != resource;
	}
}
