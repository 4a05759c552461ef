/*
 * Renders a building template into a texture for use as a UI portrait. LoadInto picks a square
 * size from the sprite's larger side, takes a temporary render texture and passes it to Generate.
 * Generate instantiates the "BuildingPortraitMaker" resource, fills it with the template's model
 * through PopulateForTemplate, shifts the child camera's field of view and height from the
 * template, renders once and then destroys the instance. The finished texture is handed to an
 * AutoReleaseTextureSprite on the sprite.
 */
using com.torvinex.wolf.config;
using UnityEngine;

public class BuildingPortraitMaker : MonoBehaviour
{
  [SerializeField] private Camera cam;

  private void Start()
  {
  }

  private void PopulateForTemplate(BuildingTemplate template)
  {
    GameObject prefab = null;
    // If the template has no prefab or loading fails, an empty GameObject stands in, so the render
    // still happens with only the background.
    if (template.prefab != null) prefab = ResourceLoader.Instance.Load(template.prefab, false) as GameObject;
    var building = prefab != null ? ResourceLoader.Instantiate(prefab) as GameObject : new GameObject();
    building.transform.parent = transform;
    building.transform.localPosition = Vector3.zero;
    building.transform.localRotation = Quaternion.identity;
    var view = building.AddComponent<BuildingViewComponent>();
    building.BroadcastMessage("PrepareForPortrait", template, SendMessageOptions.DontRequireReceiver);

    view.FaceToCamera(cam);

    // Every child, inactive ones included, is moved to the maker's own layer so the whole model
    // shares one layer.
    var layer = gameObject.layer;
    foreach (var trans in building.GetComponentsInChildren<Transform>(true))
    {
      trans.gameObject.layer = layer;
    }
  }

  public static void LoadInto(UISprite sprite, BuildingTemplate template)
  {
    var textureSprite = sprite.GetComponent<AutoReleaseTextureSprite>() ?? sprite.gameObject.AddComponent<AutoReleaseTextureSprite>();

    // Example: a 200x90 sprite gives 200, which is over 128, so a 256x256 texture is used;
    // anything over 256 gets 512 and anything else 128.
    var max = Mathf.Max(sprite.width, sprite.height);
    if (max > 256)
    {
      max = 512;
    }
    else if (max > 128)
    {
      max = 256;
    }
    else
    {
      max = 128;
    }

    var rendertexture = RenderTexture.GetTemporary(max, max, 16);
    Generate(template, rendertexture);
    textureSprite.Set(rendertexture);
  }

  public static void Generate(BuildingTemplate template, RenderTexture rendertexture)
  {
    var building = ResourceLoader.Instantiate(ResourceLoader.Instance.Load("BuildingPortraitMaker", false)) as GameObject;
    var portraitMaker = building.GetComponent<BuildingPortraitMaker>();
    portraitMaker.PopulateForTemplate(template);

    var zoom = template.portraitZoom;
    var vector3 = portraitMaker.cam.transform.localPosition;
    vector3.y += template.portraitYOffset;

    // For wider templates, e.g. width 3, zoom drops by 0.99 and the camera by 0.6, so the field of
    // view narrows less than for small buildings.
    if (template.width > 2)
    {
      zoom -= (template.width * 0.33f);
      vector3.y -= (template.width * 0.2f);
    }

    portraitMaker.cam.fieldOfView -= zoom;
    portraitMaker.cam.transform.localPosition = vector3;
    portraitMaker.cam.targetTexture = rendertexture;
    portraitMaker.cam.clearFlags = CameraClearFlags.SolidColor;
    portraitMaker.cam.backgroundColor = new Color(0, 0, 0, 0);
    portraitMaker.cam.Render();

    // Render has already run, so the texture keeps the image after the instance is destroyed.
    DestroyImmediate(building);

    rendertexture.name = "portrait_" + template.id;
  }
}
