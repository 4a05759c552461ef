/*
 * Shows a currency's image on the portrait object by loading the resource visual's image into the
 * portrait renderer's material, and does nothing if any part is missing.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class CurrencyChestContent : MonoBehaviour 
{
	public GameObject Portrait;

	public void SetCurrency(ResourceType resourceType)
	{
		var resourceAsset = ResourceDropEventUtils.GetResourceVisual(resourceType);
		var image = resourceAsset != null ? resourceAsset.image : null;
		if (image != null)
		{
			if (Portrait != null)
			{
				Material mat = Portrait.renderer.material;
				if (mat != null)
				{
					ResourceLoader.Instance.LoadTextureIntoMaterial(image, mat);
				}
			}
		}
	}
}
