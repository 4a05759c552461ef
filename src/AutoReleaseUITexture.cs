using UnityEngine;

/// <summary>Owns the texture of a UITexture and releases it when the widget shows another one or goes away.</summary>
public class AutoReleaseUITexture : AutoReleaseBase<Texture, UITexture>
{
	protected override void SetOnContainer(UITexture container, Texture resource)
	{
		container.mainTexture = resource;
	}

	protected override bool ShouldDestroy(UITexture container, Texture resource)
	{
		return container && container.mainTexture != resource;
	}
}
