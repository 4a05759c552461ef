using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using com.torvinex.wolf.config;

/// Baked resource path:
/// The bundles js retrieves "links" into bundles that point to the resources in managed archives on disk.
/// A resource link contains a path and type of the resource and for managed bundles a guid to find it in a LOD archive on disk.
/// Loading an asset therefore requires a few lookups:
/// 
/// Load(GUID)
///    -> tries the Config to lookup the link for this GUID.
///    -> loads the bundle containing this asset if that bundle isn't loaded yet.
///    -> loads the link from the .assets file in the LOD archive
///    -> tries to load the asset at the path in the link found inside the LOD archive
/// 




// [ExecuteInEditMode] enables this:
// 1. When in play mode this singleton is available to other edit-time scripts (like WeakTextureLink)
// 2. It helps the cleanup code for WeakTextureLink to clean out the textures that edit-mode wants to dispose of
//    when it reloads content.      
[ExecuteInEditMode]
[RequireComponent(typeof(BundleLoader))]
public sealed partial class ResourceLoader : MonoBehaviour
{    
	//Capture Custom assets like splashscreens and sounds
	public static event Action<string> OnLoaded;

	//debug
	public static event Action<int> OnLevelLoaded;
    
    public const string MANAGED_PATH = "Managed/";
    const string AtlasPathPrefix = "Textures/Atlases/";



	#region static

	static ResourceLoader instance;

	/// <summary>
	/// Created on first access, so calls during shutdown may create a new loader; use HasInstance
	/// to check without creating one.
	/// </summary>
	public static ResourceLoader Instance
	{
		get
		{
			if (instance == null) 
			{
				instance = AppUtils.GetOrCreateStaticGameObject<ResourceLoader>("ResourceLoader");		
			}

			return instance;
		}
	}

	public static bool HasInstance()
	{
		return instance != null;
	} 
    #endregion

	void Awake()
	{
        // The component is required, but it is added here too so the field is set even when the
        // loader is created from code.
        bundleLoader = gameObject.AddMissingComponent<BundleLoader>();
	}

	void OnDestroy()
	{
		// Cleared so the next access to Instance creates a fresh loader instead of returning a
		// destroyed one.
		instance = null;
	}

	void LateUpdate()
	{
		// Runs after all Update calls so the per-frame image budget spans exactly one frame.
		ImageLoadsThisTick = 0;
	}

	#region Load Sprites

	public ResourcePool Pool
	{ 
		get 
		{
			if(_pool == null)
			{
				_pool = new ResourcePool();
			}

			return _pool; 
		} 
	}

	public BundleLoader Bundles
	{
		get{ return bundleLoader; }
	}

	[SerializeField, HideInInspector]
	BundleLoader bundleLoader;

	[SerializeField, HideInInspector]
	int resourceLoadFailedCount;

	public int ImageLoadsThisTick;

	Coroutine autodownloadCoroutine;

	ResourcePool _pool;

	/// <summary>
	/// Loads an asset by GUID. 
	/// </summary>
	/// <param name="id">A GUID of a UnityAsset</param>
	/// <param name="softFailure">If true, prevents logged warnings if the asset doesn't exist</param>
	/// <returns></returns>
	public UnityEngine.Object Load(string id, bool softFailure = false)
	{
		if(string.IsNullOrEmpty(id))
		{
			return null;
		}
		return LoadInternal(id, softFailure);
	}

	public UnityEngine.Object Load(UnityAsset asset, bool softFailure = false)
	{
		return asset == null ? null : Load(asset.id, softFailure);
	}

	public T Load<T>(UnityAsset asset) where T : UnityEngine.Object
	{
		return Load(asset) as T;
	}

	public bool IsAtlas(string path)
	{
		return path.StartsWith(AtlasPathPrefix);
	}

	/// <summary>
	/// Loads a UnityAsset into a UISprite.
	/// This method will [asynchronously] load the atlas (which is actually a prefab-esque) resource,
	/// set it as the atlas on the sprite (camera FOV changes break this) and set it's sprite name.
	/// 
	/// </summary>
	/// <param name="sprite">the UISprite.</param>
	/// <param name="id">id of the UnityAsset.</param>
	/// 
	public void LoadInto(UISprite sprite, string id, bool canLoadAsync = true)
	{
		UnityAsset asset = Config.GetUnityAssetById(id);
		
		if (asset != null)
		{
			LoadInto(sprite, asset, canLoadAsync);
		}
	}

	public void LoadInto(UISprite sprite, UnityAsset asset, bool canLoadAsync = true)
	{
		if(sprite == null || asset == null)
		{
			return;
		}

		// Re-resolves the asset by id so the link lookup uses the current config entry rather than
		// the copy the caller holds.
		asset = Config.GetUnityAssetById(asset.id);

		var resourceLink = GetResourceLink(asset);

		//We can only load from bytes if we've got exactly one empty texture space and we've got the bytes
		//And we're not already loading it
		if(canLoadAsync && resourceLink != null && resourceLink.JpegData != null && resourceLink.JpegData.Length > 0 && Pool.FindRetained(asset.id) == null)
		{
			var ars = sprite.AddMissingComponent<AutoReleaseTextureSprite>();
			ars.LoadAsync(asset);
			return;
		}

		StartCoroutine(LoadAsyncTask(asset.id, (resource) =>
		{
			// The sprite may be destroyed before the bundle finishes loading.
			if(sprite == null)
			{ //happens when the object that loads the data is deleted before the load request completes
				return;
			}

			if(resource != null)
			{
				UIAtlas loadedAtlas = null;
				bool foundSpriteName = false;
				string spriteName = resource.name;

				var link = resource as ResourceLink;
				if(link != null)
				{
					//First try to load from link.Atlas in ResourceLink, then if unavailable, create from JPEG
					loadedAtlas = link.Resource as UIAtlas;
					if (loadedAtlas != null)
					{
						spriteName = link.SpriteName;
						foundSpriteName = (loadedAtlas.GetSprite(spriteName) != null);
					}
					else
					{
						Logger.ErrorCh(LogChannel.resource, 13, "Atlas component missing: " + asset.id);
					}
					
					//Applying atlas info to the sprite
					if (foundSpriteName)
					{
						sprite.atlas = loadedAtlas;
						sprite.spriteName = spriteName;
					}
					else
					{
						Logger.ErrorCh(LogChannel.resource, 14, "Sprite missing: " + asset.id);

					}
				}
				else if (resource is Texture2D)
				{
					//Sprites with no atlas use the Texture2D as hooa ordained  by the Gods of NGUI
					Texture2D tex = resource as Texture2D;
					spriteName = resource.name;
					//texture sprites store their main texture in sprite.mainTexture,
					//so we can't just set mainTexture because the sprite doesn't know where
					//to look for it
					AutoReleaseTextureSprite s = sprite.AddMissingComponent<AutoReleaseTextureSprite>();
					s.Set(tex);
					foundSpriteName = true;
				}
			}

		}, false));
	}
	/// <summary>
	/// Loads the sprite into UIScaledSprite. Sets up the Center property behind the scenes if the Scalingsprite has specific bounds. 
	/// </summary>
	/// 
	public void LoadInto(UIScalingSprite sprite, com.torvinex.wolf.config.ScalingSprite template, bool canLoadAsync = true)
	{
		if (template == null)
		{
			return;
		}

		if(template.sprite == null)
		{
            // A template without a sprite is only usable as a URL; otherwise nothing is loaded.
            if (IsLiveScalingSprite(template.id))
            {
                LoadIntoFromURL(sprite, template.id);
            }

			return;
		}

		var bounds = template.bounds;
		if(bounds != null)
		{
			// Set before loading so the center region is ready when the sprite arrives.
			sprite.Center.Set(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
		}	

		LoadInto(sprite, template.sprite.id, canLoadAsync);

	}

	public void LoadIntoFromURL(UIScalingSprite sprite, string url, com.torvinex.wolf.config.Bounds bounds = null)
	{
		if(String.IsNullOrEmpty(url) || sprite == null)
		{
			return;
		}

		int version = 0;
		com.torvinex.wolf.config.ScalingSprite fallbackSprite = null;

		// Matches a png or jpg URL with an optional query of crop hints, for example
		// "a/b.png?x=0.1,y=0,w=0.5,h=1,v=3,f='id'". The "meta" group covers the whole query so it
		// can be cut from the URL before fetching; x, y, w and h must all be present together,
		// while v and f are each optional.
		Match match = Regex.Match(url, @"\/*.*\/.*\.(?:png|jpg)(?<meta>\?(?:x=(?<x>[0-9]*\.?[0-9]*),y=(?<y>[0-9]*\.?[0-9]*),w=(?<w>[0-9]*\.?[0-9]*),h=(?<h>[0-9]*\.?[0-9]*))?(?:,v=(?<v>[0-9]+))?(?:,f='(?<f>[\w\-]*)')?)?");

		if(!match.Success)
		{
			return;
		}

		if(bounds == null)
		{
			var minpos = ConfigUtils.CreateVector2f(0,0);
			var size = ConfigUtils.CreateVector2f(1,1);
			bounds = ConfigUtils.CreateBounds(minpos, size);
		}

		// Values that fail to parse are left as they were, so a bad number keeps the default or
		// caller-supplied bound rather than throwing.
		if(match.Groups["meta"].Success)
		{
			float parsed;
			if(float.TryParse(match.Groups["x"].Value, out parsed)) bounds.min.x = parsed;
			if(float.TryParse(match.Groups["y"].Value, out parsed)) bounds.min.y = parsed;
			if(float.TryParse(match.Groups["w"].Value, out parsed)) bounds.size.x = parsed;
			if(float.TryParse(match.Groups["h"].Value, out parsed)) bounds.size.y = parsed;

			if(match.Groups["v"].Success)
			{
				int.TryParse(match.Groups["v"].Value, out version);
			}
			if(match.Groups["f"].Success)
			{
				fallbackSprite = GetScalingSpriteByID(match.Groups["f"].Value);
			}

			// The cache key is the URL without its hints, so two sprites cropping the same image
			// differently share one download.
			url = url.Remove(match.Groups["meta"].Index, match.Groups["meta"].Length);
		}

		sprite.Center.Set(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
		 
		// The fallback is shown only while the real image is not cached at this version; the
		// fallback is loaded synchronously so it appears at once and is replaced when the download
		// finishes.
		if(fallbackSprite != null && !CachedURLImageLoader.Instance.IsLoaded(url, version))
		{
			LoadInto(sprite, fallbackSprite, false);
		}

		CachedURLImageLoader.Instance.Load(url, (cachedUrl) =>
		{ //This is long. Only call if all parties exists, because the loading takes time and things may be destroyed before loading is finished.
			// The callback can arrive after the loader or the sprite has been destroyed; Unity's
			// overloaded null check catches destroyed objects as well as real nulls.
			if(this!= null && gameObject != null && sprite != null)
			{
				Texture2D texture = CachedURLImageLoader.Instance.GetTexture(cachedUrl, version);
				AutoReleaseTextureSprite ars = sprite.AddMissingComponent<AutoReleaseTextureSprite>();
				//texture sprites store their main texture in sprite.mainTexture,
				//so we can't just set mainTexture because the sprite doesn't know where
				//to look for it
				ars.Set(texture);
			}

		}, version);
	}

	public static bool IsLiveScalingSprite(string scalingSpriteId)
	{
		// Any id starting with "http" is treated as a URL to download rather than a config id.
		return !String.IsNullOrEmpty(scalingSpriteId) && scalingSpriteId.StartsWith("http");
	}

	public com.torvinex.wolf.config.ScalingSprite GetScalingSpriteByID(string id)
	{
		if(String.IsNullOrEmpty(id))
		{
			return null;
		}

        if(IsLiveScalingSprite(id))
        {
            // URL ids have no config entry, so a template is built on the fly with the URL as its
            // id.
            com.torvinex.wolf.config.ScalingSprite template = new com.torvinex.wolf.config.ScalingSprite(Config.GameHandle.Root) {id = id};
            return template;
        }

		return Config.Shared.GetScalingSpriteById(id);
	}

	#endregion

	#region Load 3D
	/// <summary>
	/// Loads the asset directly into the 'parent' object (which can be null for the root scene).
	/// The asset is expected to be a GameObject.
	/// If it's not a game object or the asset is missing nothing will be loaded.
	/// </summary>
	/// <returns>The new game object generated from the asset.</returns>
	/// <param name="parent">Parent game object to load it into. Can be null to load into the root of the current scene.</param>
	/// <param name="asset">Asset, should contain a game object</param>
	public GameObject LoadInto(Transform parent, UnityAsset asset, Vector3 offset = default(Vector3))
	{
		GameObject gameObject = null;
		if (asset != null)
		{
			UnityEngine.Object obj = Load(asset);
			if (obj)
			{
				if (parent)
				{
					// The offset is relative to the parent, so it is turned into a world position
					// before instantiating.
					offset += parent.transform.position;
                }
                gameObject = UnityEngine.Object.Instantiate(obj, offset, Quaternion.identity) as GameObject;
				// Parent is set after instantiating so the world position computed above is kept.
				if( parent )
					gameObject.transform.parent = parent;
            }
			else
			{
				Debug.LogWarning("Failed to load prefab: "+asset.path + " id:" + asset.id);
			}
		}
		return gameObject;
	}

	/// <summary>
	/// Loads the asset directly into the 'parent' object (which can be null for the root scene).
	/// The asset is expected to be a GameObject.
	/// If it's not a game object or the attempt to find the component fails, nothing will be returned.
	/// </summary>
	/// <returns>The new game object generated from the asset.</returns>
	/// <param name="parent">Parent game object to load it into. Can be null to load into the root of the current scene.</param>
	/// <param name="asset">Asset, should contain a game object as T[check for component attached to the prefab].</param>
	public T LoadInto<T>(Transform parent, UnityAsset asset, Vector3 position) where T : MonoBehaviour
	{
		T component = null; 
		GameObject go = LoadInto(parent, asset, position);
		if (go)
		{
			component = go.GetComponent<T>();
			if (component == null )
			{
				Logger.ErrorCh(LogChannel.resource, 13, "Instantiated a prefab resource, but it does not have the expected component attached: "+typeof(T));
			}
		}
		return component;
	}
	
	/// <summary>
	/// Loads the texture into game object already prepared.
	/// Note that it does not add necessary component.
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="asset">Asset.</param>
	public void LoadInto(UITexture parent, UnityAsset asset)
	{
		if (asset == null)
		{
			return;
		}

		StartCoroutine(LoadAsyncTask(asset.id, (UnityEngine.Object obj) => {
			if (parent == null)
			{ //happens when the object that loads the data is deleted before the load request completes
				return;
			}
			
			Texture mainTexture = (Texture)obj;
					
			// JPEG images come from the pool, so they go through AutoReleaseUITexture, which is
			// expected to release them; other textures are set directly.
			if (mainTexture && mainTexture is Texture2D && IsJPEG(asset))
			{
				Texture2D originalTexture = (mainTexture as Texture2D);
				
				//texture sprites store their main texture in sprite.mainTexture,
				//so we can't just set mainTexture because the sprite doesn't know where
				//to look for it
				AutoReleaseUITexture s = parent.GetComponent<AutoReleaseUITexture>() ?? parent.gameObject.AddComponent<AutoReleaseUITexture>();
				s.Set(originalTexture);
			}
			else
			{
				parent.mainTexture = mainTexture; 
			}

		}, false));
	}

	/// <summary>
	/// Loads the asset directly into the 'parent' UI object (which can be null).
	/// The asset is expected to be a GameObject or a UIPanel.
	/// If it's not a game object or the asset is missing nothing will be loaded.
	/// </summary>
	/// <returns>The new game object generated from the asset.</returns>
	/// <param name="parent">Parent game object to load it into (should be a GameObject that is turned to UI Panel element).</param>
	/// <param name="asset">Asset, should contain a game object</param>
	public GameObject LoadUIPrefabInto(GameObject uiParent, UnityAsset asset)
	{
		GameObject gameObject = null;
		if (asset != null)
		{
			UnityEngine.Object obj = Load(asset);
			if (obj is GameObject)
			{
				//NGUI way to instantiate a prefab
				gameObject = NGUITools.AddChild(uiParent, obj as GameObject);
			}
			else 
			{
				Logger.WarnCh(LogChannel.resource, "Failed to load UI prefab: "+asset);
			}
		}
		return gameObject;
	}
	
	/// <summary>
	/// Loads the asset directly into the 'parent' object (which can be null).
	/// The asset is expected to be a GameObject and must have additional component building up UI panel.
	/// If it's not a game object or the attempt to find the component fails, nothing will be returned.
	/// </summary>
	/// <returns>The new game object generated from the asset.</returns>
	/// <param name="parent">Parent (gameObject to be UI panel) to load prefab into.</param>
	/// <param name="asset">Asset, should contain a game object as T [check for component attached to the prefab].</param>
	public T LoadUIPrefabInto<T>(GameObject parent, UnityAsset asset) where T : MonoBehaviour
	{
		T component = null; 
		GameObject go = LoadUIPrefabInto(parent, asset);
		if (go)
		{
			component = go.GetComponent<T>();
			if (component == null )
			{
				Logger.ErrorCh(LogChannel.resource, 13, "Instantiated a ui prefab resource, but it does not have the expected component attached: "+typeof(T));
			}
		}
		return component;
	}

	#endregion


	#region Loading in Resources

	public bool IsLoaded(string assetId)
	{
		var asset = Config.GetUnityAssetById(assetId);

		if(asset == null)
		{
			return false;
		}

		// Core assets ship with the app and are always available.
		if(ConfigUtils.IsCore(asset))
		{
			return true;
		}

		if(ConfigUtils.GetBakedBundle(asset) != null)
		{
			return bundleLoader.IsBundleLoaded(ConfigUtils.GetBakedBundle(asset).id);
		}
		return false;
	}

	public bool CanLoadImageThisTick(string guid = null)
	{
		// An image already in the pool costs no decode, so it is always allowed regardless of the
		// budget.
		if(Pool.FindRetained(guid) != null)
		{
			return true;
		}
		// At most one new image decode per frame; LateUpdate resets the counter to zero each
		// frame.
		return ImageLoadsThisTick < 1;
	}

	/// <summary>
	/// Load and instantiate a Prefab from the config.
	/// </summary>
	/// <param name="assetId">The id (guid) of the asset to instantiate.</param>
	/// <param name="onLoaded">Callback with the instantiated asset. Null if it didnt load.</param>
	public Coroutine LoadAsync(string assetId, System.Action<UnityEngine.Object> onLoaded, bool showLoadingScreen = true)
	{
		return StartCoroutine(LoadAsyncTask(assetId, onLoaded, showLoadingScreen));
	}

	IEnumerator LoadAsyncTask(string assetId, System.Action<UnityEngine.Object> onLoaded, bool showLoadingScreen)
	{
		var asset = Config.GetUnityAssetById(assetId);

		if(asset == null)
		{
			yield break;
		}

		// Bundles are loaded only when needed; the second IsLoaded check means a failed bundle
		// load never calls onLoaded, so callbacks must not rely on being invoked.
		if(!IsLoaded(assetId))
		{
			if(showLoadingScreen)
			{
                yield return StartCoroutine(Bundles.LoadBundleWithDisplay(asset.bundle_id));
            }
			else
			{
				yield return Bundles.LoadBundle(asset.bundle_id,
				                             null, 
				                             (obj) => { App.Instance.Errors.ThrowNonCritical(Lang.Tran("dialog-disconnected")); });
			}
		}

		if (onLoaded != null && IsLoaded(assetId))
		{
			// softFailure is passed as true, so a missing link here does not log the bundle
			// warning.
			onLoaded(LoadInternal(asset.id, true));
		}
	}
	
	UnityEngine.Object LoadInternal(string id, bool softFailure = false)
	{
		UnityEngine.Object resource = null;
		ResourceLink link = null;

		UnityAsset unityAsset = Config.GetUnityAssetById(id);

		if(unityAsset == null)
		{
			//If we couldn't find an asset in the Config, it might be a resource link in core.
			//This can happen if we access an icon from the bundle, but using an old CMS state. 
			//So we'll try to just load the high resolution one. Improper LOD is the least of our problems.

			string coreLod = LODUtils.FormatForLOD(BundleID.CORE, ELODLevel.High);
			// With no config entry, the id is tried as a link in the high-detail core folder, e.g.
			// MANAGED_PATH + core LOD + "/" + id.
			link = Resources.Load<ResourceLink>(MANAGED_PATH + coreLod + "/" + id);

			if(link != null)
			{
				Logger.WarnCh(LogChannel.resource, "Could not find UnityAsset id " + id + " in CMS. Most likely due to old CMS. " + 
				          "We found a ResourceLink in core bundle's default LOD so we'll just use that.");
			}
			else
			{
				//Another backup plan. Some older CMS's may be using legacy pipeline. LEGACY WARNING LEGACY WARNING

				string extension = Path.GetExtension(id);
				// Resources.Load paths take no extension, so "icons/coin.png" becomes
				// "icons/coin".
				var unextendedId = extension == string.Empty ? id : id.Replace(extension, string.Empty); 
				resource = LoadUnmanaged(unextendedId);
			} 
		}
		else
		{
			link = GetResourceLink(unityAsset, softFailure);
		}

		if(link != null && link != null) //Trust me! if(link != null) reports always non-null. This is the only place I've encountered it
		{ //must be a managed resource
			resource = link.Resource;
			//don't emit warnings for embedded textures, these resource links only exist for allowing dynamic pipeline to work (I AM A BIG HACK) :(
			var isEmbeddedTexture = !string.IsNullOrEmpty (link.SpriteName);
			var isJpegTexture = link.JpegData != null && link.JpegData.Length > 0;

			if(!isEmbeddedTexture && !isJpegTexture && resource == null)
			{
				Logger.ErrorCh(LogChannel.resource, 13, string.Format("Resource link '{0}' contains no data at {1}", id, unityAsset != null ? unityAsset.path : id));
				return null;
			}

			// A link with a sprite name is returned itself, so callers can read both the atlas and
			// the sprite name from it.
			if(isEmbeddedTexture)
			{
				resource = link;
			}
			else if(isJpegTexture)
			{
				//Image resources need to be cached so we get the same one if we load it multiple times.
				resource = Pool.FindRetained(id);

				if(resource == null)
				{
					// Counted before decoding so that every decode in this frame counts against
					// the per-tick budget checked by CanLoadImageThisTick.
					ImageLoadsThisTick++;
					resource = ImageCacheManager.CacheImage(id, unityAsset, link);
					if(resource == null)
					{
						//This is a bug in CMS or a strange export.  It means the JPEG data was invalid/unloadable which is impossible!  8)
						Logger.ErrorCh(LogChannel.resource, 13, string.Format("Jpeg data in resource link '{0}' is corrupted", id));
					}
				}
				// Retain ignores null, so a failed decode adds no count.
				Pool.Retain(id, resource);
			}
		}

		if(resource != null && OnLoaded != null)
		{
			OnLoaded(id);
		}

		return resource;
	}

	public string TryGetResName(string id)
	{
		string coreLod = LODUtils.FormatForLOD(BundleID.CORE, ELODLevel.High);
		var link = Resources.Load<ResourceLink>(MANAGED_PATH + coreLod + "/" + id);
		if(link && link.Resource)
		{
			return link.Resource.name;
		}

		var asset = Config.GetUnityAssetById(id);

		return asset == null ? id : asset.path;
	}

	void OnLevelWasLoaded(int index)
	{
		if(OnLevelLoaded != null)
		{
			OnLevelLoaded(index);
		}
	}
	
	public void Release(UnityEngine.Object resource)
	{
		Pool.Release(resource);
	}
	
	static ResourceLink TryLoadLink(UnityAsset unityAsset, ELODLevel lod)
	{
		var 			result		= default(ResourceLink);
		var 			lodFormat	= LODUtils.FormatForLOD(unityAsset.bundle_id, lod);
		
		result = Resources.Load<ResourceLink>(MANAGED_PATH + lodFormat + "/" + unityAsset.id);
		
		return result;
	}
	
	ResourceLink GetResourceLink(UnityAsset unityAsset, bool softFailure = false)
	{
		if (unityAsset == null)
		{
			return null;
		}
		
		ResourceLink resourceLink = null;
		
		if (ConfigUtils.IsCore(unityAsset))
		{
			// try loading from the device genral lod level	
			resourceLink = TryLoadLink(unityAsset, WolfDevice.GeneralLOD);
			
			// Falls back to the high-detail link when the device's level is missing, so a core
			// asset is found if any high version exists.
			if (!resourceLink && WolfDevice.GeneralLOD != ELODLevel.High)
			{
				resourceLink = TryLoadLink(unityAsset, ELODLevel.High);
			}
			
			if (!resourceLink && IncrementAndCheckLoadFailCount())
			{
				Logger.ErrorCh(LogChannel.resource, 13, string.Format("Resource '{0}' is missing from core!", unityAsset.path, unityAsset.bundle_id));
			}
		}
		else
		{
			// Non-core assets are read from their loaded bundle at the device's detail level.
			resourceLink = bundleLoader.Load(unityAsset, WolfDevice.GeneralLOD, softFailure) as ResourceLink;
			if (!resourceLink && !softFailure)
			{
				string message = "Resource '{0}' is missing from bundle '{1}'!";
				message = string.Format(message, unityAsset.id, unityAsset.bundle_id);
				Logger.WarnCh(LogChannel.resource, 13, message);
			}
		}
		
		return resourceLink;
	}

	public bool IsJPEG(UnityAsset unityAsset)
	{
		unityAsset = Config.GetUnityAssetById(unityAsset.id);
		var resourceLink = GetResourceLink(unityAsset);
		bool isJPEG = resourceLink != null && resourceLink.JpegData != null && resourceLink.JpegData.Length > 0;
		return isJPEG;
	}

	bool IncrementAndCheckLoadFailCount()
	{
		return true; // I'm liking this soft-failing approach. Resources should not be managed by every client.
	}
	
	static UnityEngine.Object LoadUnmanaged(string path)
	{
		return Resources.Load(path);
	}
	#endregion

	#region LoadTextures


	public void LoadTextureIntoMaterial(UnityAsset asset, Material mat, Rect? bounds = null)
	{
		if(asset == null || string.IsNullOrEmpty(asset.id))
		{
			return;
		}

		StartCoroutine(LoadAsyncTask(asset.id, texture => {
			if(texture is Texture2D)
			{
				bool cropToSquare = true;

				if(bounds == null)
				{
					cropToSquare = false;
					bounds = new Rect(0, 0, 1, 1);
				}

				Texture2D original = texture as Texture2D;
				// Bounds are fractions of the texture, e.g. min.x 0.25 on a 512-wide image gives x
				// = 128.
				int x = Mathf.FloorToInt(bounds.Value.min.x * original.width);
				int y = Mathf.FloorToInt(bounds.Value.min.y  * original.height);
				int width = Mathf.FloorToInt(bounds.Value.size.x * original.width);
				int height = Mathf.FloorToInt(bounds.Value.size.y * original.height);

				// Result is always square. For a 100x200 area with crop bounds, y moves up by 50
				// (centered); without bounds, y moves by the full 100, keeping the top of the
				// image since texture y starts at the bottom.
				if(width < height)
				{
					int deltaY = height - width;

					//center crop for non-square
					if(cropToSquare)
					{
						y = y + (int)(deltaY * 0.5f);
					}
					else
					{
						y = y + deltaY;
					}

					height = width;
				}
				else
				{
					// Wide images are centered only when bounds were given; otherwise the left
					// part is kept.
					if(cropToSquare)
					{
						int deltaX = width - height;
						x = x + (int)(deltaX * 0.5f);
					}

					width = height;
				}

				// Skips empty crops, such as a zero-sized bounds or a texture of zero width.
				if(width * height <= 0)
				{
					return;
				}

				var cropedPixels = original.GetPixels(x, y, width, height);

				// A new texture is made for every call and is not retained in the pool.
				Texture2D cropped = new Texture2D(width, height);
				cropped.SetPixels(cropedPixels);
				cropped.Apply();
	
				mat.mainTexture = cropped;
			}
			else if(texture is Texture)
			{
				mat.mainTexture = texture as Texture;
			}
		}, false));

	}
	#endregion

	#region Instantiation
	public static UnityEngine.Object Instantiate(UnityEngine.Object original)
	{
		return UnityEngine.Object.Instantiate(original);
	}
	#endregion
}

/// <summary>
/// Reference counts shared resources, indexed both by id for lookup and by object for release; both
/// maps always hold the same entries.
/// </summary>
public class ResourcePool
{
	Dictionary<string, RetainedResource> retainsById = new Dictionary<string, RetainedResource>();
	Dictionary<UnityEngine.Object, RetainedResource> retainsByResource = new Dictionary<UnityEngine.Object, RetainedResource>();
	
	public UnityEngine.Object FindRetained(string id)
	{
		UnityEngine.Object retainedResource = null;
		RetainedResource retainedObject = null;
		
		if (id != null)
		{
			retainsById.TryGetValue(id, out retainedObject);
		}
		
		if (retainedObject != null)
		{
			retainedResource = retainedObject.Resource;
		}
		
		return retainedResource;
	}

	public void Retain(string id, UnityEngine.Object resource)
	{
		if(resource == null)
		{
			return;
		}

		if(retainsByResource.ContainsKey(resource))
		{
			// Only the first id seen for a resource is kept; later retains with another id just
			// add to the count.
			retainsByResource[resource].Count++;
		}
		else
		{
			var retained = new RetainedResource{ Id = id, Count = 1, Resource = resource };
			retainsById[id] = retained ;
			retainsByResource[resource] = retained ;
		}
	}
	
	public void Release(UnityEngine.Object resource)
	{
		if(resource == null)
		{
			//This can happen once when the baked Unity Asset is expected, but was built with the legacy pipeline.
			return;
		}
		
		if(retainsByResource.ContainsKey(resource))
		{
			var retained = retainsByResource[resource];
			
			// pretty cool I know
			if(--retained.Count <= 0)
			{
				retainsById.Remove(retained.Id);
				retainsByResource.Remove(resource);
				
				OnFullyReleased(resource);
			}
		}
		else
		{
			//If it's been doubly released or it's not significant, just release it.
			OnFullyReleased(resource);
		}
	}
	
	void OnFullyReleased(UnityEngine.Object resource)
	{
		// Render textures hold GPU memory that Destroy alone does not free, so they are released
		// first.
		if(resource is RenderTexture)
		{
			//because this is never loaded from sources we MUST always unload it
			var renderTarget = (RenderTexture)resource;
			renderTarget.Release();
			RenderTexture.ReleaseTemporary(renderTarget);
			
			GameObjectUtils.Destroy(resource);
		}
		else
		{
			bool disposeTextures = true;

			if(disposeTextures)
			{
				GameObjectUtils.Destroy(resource);
			}
		}
	}
	
	public string GetDebugReportString()
	{
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		result.AppendLine("Resource pool report:");
		
		foreach (var kvPair in retainsByResource.Values)
		{
			var resource = kvPair.Resource;
			var id = kvPair.Id;

			result.AppendFormat("Res: {0} ({1}), count: {2} name:{3}\n", id, resource != null ? resource.ToString() : "NULL", kvPair.Count, resource != null ? resource.name : string.Empty);
		}
		
		result.AppendFormat("Total resources: {0}", retainsByResource.Count.ToString());
		return result.ToString();
	}
	
	class RetainedResource
	{
		public string Id;
		public int Count;
		public UnityEngine.Object Resource;
	}
}

/// <summary>
/// Base class for weak texture links.  This class keeps track of texture guids
/// and populates them on Update.  It is expected that the main texture of some component owned
/// by the gameobject will be populated.
/// </summary>
[ExecuteInEditMode]
public abstract class WeakTextureLink : GuidReferencer
{
	/// <summary>
	/// The guid of the main texture to use.
	/// </summary>
	public string MainTextureGUID;
	
	/// <summary>
	/// Stores the main texture.  This is only used if this link component
	/// is being used to populate the main texture property of some component
	/// </summary>
    Texture loadedResource;

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected virtual void Start()
	{
	}
	
	/// <summary>
	/// Populate the texture(s).
	/// </summary>
	public virtual void Populate()
	{
		// Clearing the GUID releases any texture loaded earlier.
		if(!string.IsNullOrEmpty(MainTextureGUID))
		{
			if (Application.isPlaying)
			{
				PopulateForPlayMode();
			}
			else
			{
				PopulateForEditMode();
			}
		}
		else
		{
			Clean ();
		}

	}

	protected virtual void PopulateForPlayMode()
	{

	}

	protected virtual void PopulateForEditMode()
	{

	}


	/// <summary>
	/// Update this instance.  If we have no texture we want to try and load it,
	/// but we are rate limited for texture creation.  (Can't over-clog the resource bandwidth after
	/// all!)
	/// </summary>
	protected virtual void Update()
	{
		if(loadedResource == null && !string.IsNullOrEmpty(MainTextureGUID))
		{
			// Edit mode skips the budget so that every texture loads in one pass.
			if(ResourceLoader.Instance.CanLoadImageThisTick(MainTextureGUID) || !Application.isPlaying) //(HACK in edit-mode we ignore limit on texture creation since we need it to load EVERYTHING)
			{
				// Reserves this frame's budget before populating; it is handed back below when
				// nothing loaded, so a failed load does not block other links this frame.
				ResourceLoader.Instance.ImageLoadsThisTick++;

				Populate();

				if(loadedResource == null)
				{
					Logger.ErrorCh(LogChannel.UI, 13, "Failed to load texture resource: " + MainTextureGUID);

					ResourceLoader.Instance.ImageLoadsThisTick--;
				}
			}
		}
	}

	protected Texture TryLoadMainTexture()
	{
		Texture ret = null;

        if (Application.isPlaying)
		{
	        // Releases the previous texture first so the pool count stays at one per link.
	        if (loadedResource != null)
	        {
		        CleanLoadedResource();
	        }

	        loadedResource = ret = ResourceLoader.Instance.Load(MainTextureGUID) as Texture;

	        if (loadedResource == null)
	        {
		        Logger.ErrorCh(LogChannel.UI, 13, "Failed to load texture resource: " + MainTextureGUID);
	        }
        }

		return ret;
	}

	public virtual List<string> GetTextureIds()
	{
		var list = new List<string>();
		if(!string.IsNullOrEmpty(MainTextureGUID))
		{
			list.Add(MainTextureGUID);
		}
		return list;
	}

	protected virtual void Clean()
	{
		CleanLoadedResource();
	}

	/// <summary>
	/// Releases through the pool only when a loader exists, so no loader is created during
	/// shutdown; the field is cleared either way so Release is never called twice for the same
	/// load.
	/// </summary>
	protected void CleanLoadedResource()
	{
		if(loadedResource && ResourceLoader.HasInstance())
		{
			ResourceLoader.Instance.Release((UnityEngine.Object)loadedResource);
		}
		loadedResource = null;
	}

	/// <summary>
	/// Clean undoes all the dynamic shim that we added
	/// when populating.
	/// </summary>
	protected virtual void OnDestroy()
	{
		Clean();
	}

    public override List<string> GetGuids()
    {
        var list = new List<string>();
        if (!string.IsNullOrEmpty(MainTextureGUID))
        {
            list.Add(MainTextureGUID);
        }

        return list;
    }
}

/// <summary>
/// Weak texture link.  This component is an instruction to the ResourceLoader about what texture it should
/// preload.  For the WeakTextureRendererLink, the GameObject will
/// be given a shader and its main texture
/// will be reassigned as appropriate.  That way the texture will belong to us not to NGUI, and NGUI will
/// no longer see it as a root dependency.
/// </summary>
[ExecuteInEditMode]
[RequireComponent (typeof(Renderer))]
public class WeakTextureRendererLink : WeakTextureLink
{
	/// <summary>
	/// The new material shader to set for the renderer.  Most of NGUI's widgets use premultiplied
	/// alpha so it is presumablye important to export widgets with the appropriate shader in mind.
	/// </summary>
	public Shader MaterialShader;

	Material material;
	
	
	public WeakTextureRendererLink()
	{
	}

	protected override void PopulateForPlayMode()
	{
		// In play mode an existing material is kept and not repopulated; edit mode always reloads
		// so content changes show.
		OnPopulated(material == null && TryPopulateMaterial());
	}

	protected override void PopulateForEditMode ()
	{
		OnPopulated(TryPopulateMaterial());
	}

	bool TryPopulateMaterial()
	{
		if(MaterialShader == null)
		{
			return false;
		}

		Texture mainTexture = TryLoadMainTexture();

		if(mainTexture != null)
		{
			//Re-use your existing material if you can
			
			if (!material)
			{
				material = new Material(MaterialShader);
			}
			
			// exclude from the save anyway
			material.hideFlags = HideFlags.DontSave;
			material.shader = MaterialShader;
			material.mainTexture = mainTexture;
			
			return true;
		}

		return false;
	}

	void OnPopulated(bool success)
	{
		if(success)
		{
			Renderer ren = GetComponent<Renderer>();
			if(ren)
				ren.material = material;
		}
		else
		{
			Clean ();
		}

	}

	protected override void Clean()
	{
		if(material)
		{
			var mesh = GetComponent<Renderer>();
			
			// In play mode renderer.material is used, while edit mode uses sharedMaterial to avoid
			// creating material instances in the editor.
			if (Application.isPlaying)
			{
				if (mesh && mesh.material == material)
				{
					mesh.materials = new Material[0];
				}
			}
			else
			{
				if (mesh && mesh.sharedMaterial == material)
				{
					mesh.sharedMaterials = new Material[0];
				}
			}
			
			// Destroyed before base.Clean releases the texture it points to.
			GameObjectUtils.Destroy(material);
		}

		base.Clean ();
	}
}
