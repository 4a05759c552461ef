/*
 * Loads an evolution material's UI image into the portrait renderer's material, skipping silently
 * when the image, portrait or material is missing.
 */
using UnityEngine;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

public class EvolutionMaterialChestContent : MonoBehaviour 
{
	public GameObject Portrait;
	
	public void SetMaterial(EvolutionMaterialTemplate evoMaterial)
	{
		var image = evoMaterial.uiImage;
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
