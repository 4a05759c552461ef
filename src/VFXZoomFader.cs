using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Fades VFX according to camera zoom level
/// </summary>
public class VFXZoomFader : MonoBehaviour
{
	/// <summary>
	/// Alpha curve respective to normalized camera zoom value
	/// </summary>
	[SerializeField]
	AnimationCurve alphaCurve;
	
	List<Material> vfxMaterials = new List<Material>();
	
	void Awake()
	{
		// List of renderes to get the materials from
		List<Renderer> vfxRenderers = new List<Renderer>();
		
		// Get all particle systems
		vfxRenderers.AddRange(
			Array.ConvertAll<ParticleSystem, Renderer>
			(
				GetComponentsInChildren<ParticleSystem>(),
				(ps) => ps.renderer
			)
		);
		
		// Get mesh renderers
		vfxRenderers.AddRange(GetComponentsInChildren<MeshRenderer>());
		
		// Collect materials those require handling
		foreach(Renderer vfxRenderer in vfxRenderers)
		{
			// Only materials whose shader exposes _Intensity are collected; renderers with no
			// material are skipped.
			if(vfxRenderer.sharedMaterial != null && vfxRenderer.sharedMaterial.HasProperty("_Intensity"))
			{
				// Reading .material gives this renderer its own copy, so the intensity set each
				// frame fades only this object and not every user of the shared material.
				Material material = vfxRenderer.material;
				material.EnableKeyword("INTENSITY_ON");
				vfxMaterials.Add(material);
			}
		}
	}
	
	void Update()
	{
		// Camera shouldn't be null •ᴗ•
		if(!IsoCamera.Current)
			return;
		
		// Get min and max zoom values
		float minZoom = IsoCamera.Current.minZoom;
		float maxZoom = IsoCamera.Current.maxZoom;
		
		// Get current zoom value
		float currentZoom = IsoCamera.Current.FieldOfView;
		
		// Clamp inteval k 0-1 (order of values doesn't matter)
		float normalizedZoomInterval = Mathf.Clamp01((minZoom-currentZoom) / (minZoom-maxZoom));
		
		// Evaluate VFX intensity
		float vfxIntensity = alphaCurve.Evaluate(normalizedZoomInterval);
		
		// Apply val
		foreach(Material vfxMaterial in vfxMaterials)
		{
			// Runs every frame for every collected material, even when the zoom has not changed.
			vfxMaterial.SetFloat("_Intensity", vfxIntensity);
		}
	}
}
