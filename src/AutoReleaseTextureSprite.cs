using UnityEngine;
using com.torvinex.wolf.config;

/// <summary>Owns the texture shown by a texture sprite and releases it when the sprite shows something else.</summary>
public class AutoReleaseTextureSprite : AutoReleaseBase<Texture, UISprite>
{
	protected override void SetOnContainer(UISprite container, Texture resource)
	{
		container.spriteName = resource.name;
		container.mainTexture = resource;
	}

	protected override bool ShouldDestroy(UISprite container, Texture resource)
	{
		return container && container is UIScalingSprite && container.mainTexture != resource;
	}

	protected override void OnRelease(UISprite container, Texture resource)
	{
		if (resource is RenderTexture)
		{
			RenderTexture.ReleaseTemporary((RenderTexture)resource);
		}
		else
		{
			base.OnRelease(container, resource);
		}
	}

	/// <summary>Loads the asset's texture and shows it once loaded.</summary>
	public void LoadAsync(UnityAsset asset)
	{
		ResourceLoader.Instance.LoadAsync(asset.id, loaded =>
		{
			if (this && loaded is Texture)
			{
				Set((Texture)loaded);
			}
		}, false);
	}
}
