/*
 * Clones a template GameObject, gives its tintable materials their own copies, sets the banner
 * colour on those copies, and bakes the tint into new textures where render textures are
 * supported. Customise runs these steps in a fixed order. The copies come first so the template's
 * shared materials stay unchanged. The colour is set next because the bake blits through the
 * material. Baked render textures build up in a list owned by this component and are released when
 * it is destroyed.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;

using UnityEngine;

/// <summary>
/// Handles the instantiation of entity models and tints them as needed.
/// </summary>
public sealed class EntityModelCustomiser : MonoBehaviour
{
    private const string TintColorProperty = "_TintColor";
    private const RenderTextureFormat BakedTextureFormat = RenderTextureFormat.ARGB32;

    /// <summary>
    /// Holds every render texture created by baking, across all Customise calls, so that OnDestroy
    /// can release them.
    /// </summary>
    private List<RenderTexture> m_RenderTextures;
    private Shader m_TintShaderForBaking;
    private Shader m_FinalShader;

    private void Awake()
    {
        m_RenderTextures = new List<RenderTexture>();
    }

    /// <summary>
    /// Create an instance of the specified template and salt it with the specified banner.
    /// </summary>
    /// <param name="template">the entity to instantiate and tint</param>
    /// <param name="banner">the banner with which to tint the instance</param>
    /// <returns>the tinted instance</returns>
    public GameObject Customise(GameObject template, BannerTemplate banner)
    {
        GameObject instance = (GameObject) ResourceLoader.Instantiate(template);
        instance.transform.position = Constants.OFFSCREEN_LOCATION;
        instance.transform.parent = this.transform;
        instance.name = instance.name + "_" + banner.id;

        // This must run before the colour is set. The clone's renderers still point at the
        // template's shared materials, so setting the colour on those would tint every other user
        // of them.
        InstantiateTintableMaterials(instance);

        Color32 tintColor = HexToColor32(banner.colour);
        foreach (Renderer renderer in instance.GetComponentsInChildren<Renderer>())
        {
            Material material = renderer.sharedMaterial;
            if (IsMaterialTintable(material))
            {
                material.SetColor(TintColorProperty, tintColor);
            }
        }

        // Without render texture support or the ARGB32 format, no bake happens. The tint stays as
        // a material colour with the Tinting feature still switched on.
        if (SystemInfo.supportsRenderTextures
            && SystemInfo.SupportsRenderTextureFormat(BakedTextureFormat))
        {
            BakeTintedMaterials(instance);
        }

        return instance;
    }

    private void OnDestroy()
    {
        foreach (RenderTexture renderTexture in this.m_RenderTextures)
        {
            renderTexture.Release();
        }
    }

    private void InstantiateTintableMaterials(GameObject renderersRoot)
    {
        // Maps each original shared material to its copy, so renderers that shared one material
        // before still share a single copy afterwards.
        Dictionary<Material, Material> materialInstances = new Dictionary<Material, Material>();
        foreach (Renderer renderer in renderersRoot.GetComponentsInChildren<Renderer>())
        {
            if (IsMaterialTintable(renderer.sharedMaterial))
            {
                Material matCopy;
                if (!materialInstances.TryGetValue(renderer.sharedMaterial, out matCopy))
                {
                    matCopy = new Material(renderer.sharedMaterial);
                    matCopy.shaderKeywords = renderer.sharedMaterial.shaderKeywords;
                    materialInstances.Add(renderer.sharedMaterial, matCopy);
                }
                renderer.sharedMaterial = matCopy;
            }
        }
    }

    private void BakeTintedMaterials(GameObject renderersRoot)
    {
        List<Material> bakedMaterials = new List<Material>();

        foreach (Renderer renderer in renderersRoot.GetComponentsInChildren<Renderer>())
        {
            Material material = renderer.sharedMaterial;
            // The Contains check skips copies already baked through another renderer. A baked
            // material also has Tinting switched off, so IsMaterialTintable rejects it as well.
            if (IsMaterialTintable(material) && !bakedMaterials.Contains(material))
            {
                Texture matMainTexture = material.mainTexture;

                // Materials without a main texture are not baked and keep their tint colour with
                // Tinting on.
                if (matMainTexture != null)
                {
                    RenderTexture rt = new RenderTexture(matMainTexture.width, matMainTexture.height, 0, BakedTextureFormat);
                    // we need MIP maps on everything so aniso settings are preserved when blitting to avoid
                    // any banding and jaggies occuring when on angles
                    rt.useMipMap = true;
                    rt.generateMips = true;
                    rt.enableRandomWrite = false;
                    rt.wrapMode = matMainTexture.wrapMode;
                    // The lighting state is saved so it can be restored after the blit, which runs
                    // with lighting off and tinting on.
                    bool originalLightingOn = MaterialUtils.GetMaterialFeature(material, MaterialUtils.EFeature.Lighting, false);
                    MaterialUtils.SetMaterialFeature(material, MaterialUtils.EFeature.Lighting, false);
                    MaterialUtils.SetMaterialFeature(material, MaterialUtils.EFeature.Tinting, true);
                    Graphics.Blit(matMainTexture, rt, material); // tint it now so we never have to again for this model/banner combo
                    MaterialUtils.SetMaterialFeature(material, MaterialUtils.EFeature.Lighting, originalLightingOn);
                    // Tinting is switched off instead of restored, because the colour now lives in
                    // the baked texture and applying it again would tint twice.
                    MaterialUtils.SetMaterialFeature(material, MaterialUtils.EFeature.Tinting, false);
                    material.mainTexture = rt;
                    bakedMaterials.Add(material);
                    this.m_RenderTextures.Add(rt);
                    // Graphics.Blit leaves its destination as the active render target, so
                    // clearing it stops later rendering from drawing into this texture.
                    RenderTexture.active = null;
                }
            }
        }
    }

    private static Color32 HexToColor32(string hex)
    {
        Color32 result = new Color32();
        // Only six-character RRGGBB strings are parsed, e.g. "FF8000" gives r=255, g=128, b=0.
        // Alpha is never set, so it stays 0. Any other length returns all channels as zero, and
        // non-hex characters make byte.Parse throw.
        if (hex.Length == "FFFFFF".Length)
        {
            result.r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            result.g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            result.b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

        }
        return result;
    }

    private static Shader FindShader(string name)
    {
        Shader result = Shader.Find(name);
        if (result == null)
        {
            Debug.LogError(string.Format("EntityModelCustomiser: Shader '{0}' could not be found!", name));
        }
        return result;
    }

    private static bool IsMaterialTintable(Material material)
    {
        return material != null && MaterialUtils.GetMaterialFeature(material, MaterialUtils.EFeature.Tinting, false);
    }
}
