using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using com.torvinex.wolf.config;

using UnityEngine;

/// <summary>
/// Both components are fetched in Awake and must sit on the same object.
/// </summary>
[RequireComponent(typeof(ModelFactory))]
[RequireComponent(typeof(EntityModelCustomiser))]
public sealed class EntityModelFactory : MonoBehaviour
{
    private const string ATTACK_TAG = "attack";

    /// <summary>
    /// Gets the singleton instance.
    /// </summary>
    public static EntityModelFactory Instance { get; private set; }

    /// <summary>
    /// Returns whether or not the model factory is ready to be used. (i.e.: neither <see cref="RegisterPreBattle"/> nor
    /// <see cref="RegisterBattle"/> are currently in progress)
    /// </summary>
    public bool IsReady { get; private set; }

    /// <summary>
    /// Auxiliary structure to store entity models linked to a <strong>unique template</strong>.
    /// </summary>
    private struct EntityEntry
    {
        public readonly string entityID;
        public readonly string bannerID;

        public EntityEntry(EntityTemplate entityTemplate, BannerTemplate bannerTemplate = null)
        {
            // The type name is prefixed so templates of different kinds with the same id do not
            // share a key. A null banner gives whatever GetId returns for null.
            this.entityID = entityTemplate.GetType().Name + ConfigUtils.GetId(entityTemplate);
            this.bannerID = ConfigUtils.GetId(bannerTemplate);
        }

        public EntityEntry(UnityAsset unityAsset)
        {
            // Asset keys carry an empty banner id, so Clear never destroys their templates.
            this.entityID = unityAsset == null ? string.Empty : unityAsset.id;
            this.bannerID = string.Empty;
        }
    }

    /// <summary>
    /// A pooled instance of a model with its corresponding template.
    /// </summary>
    private class PoolEntry
    {
        public GameObject modelTemplate;
        public int poolSize;

        public string tag;
        public Pool.EEmptyPoolPolicy emptyPoolPolicy;

        public Action<PooledObject> pooledInstanceConstructor;
    }

    private ModelFactory modelFactory;
    private EntityModelCustomiser modelCustomiser;

    private Dictionary<EntityEntry, PoolEntry> entitiesToModelTemplates;
    private GameObject _blankDummy;

    #region -- Mono methods --

    private void Awake()
    {
        this.entitiesToModelTemplates = new Dictionary<EntityEntry, PoolEntry>();

        this.modelFactory = this.GetComponent<ModelFactory>();
        this.modelCustomiser = this.GetComponent<EntityModelCustomiser>();
        
        // A later instance replaces the earlier one as the singleton; this only logs.
        if (Instance != null)
        {
            Debug.Log("EntityModelFactory: Detected another EntityModelFactory. Only one instance is allowed!");
        }

        Instance = this;

        // while preloading is in progress, this component will not be available.
        this.IsReady = true;
    }

    #endregion
 
    #region -- Public methods --

    /// <summary>
    /// Registers the upcoming pre-battle models and preloads the required model instances.
    /// </summary>
    /// <param name="tileWorld">the tile world for which to register the pre-battle models</param>
    /// <returns>the coroutine progress of registering and preloading the pre-battle models</returns>
    public Coroutine RegisterPreBattle(TileWorld tileWorld)
    {
        return this.StartCoroutine(this.RegisterPreBattle_Coroutine(tileWorld));
    }

    /// <summary>
    /// Registers the upcoming battle models and preloads the required model instances.
    /// </summary>
    /// <param name="tileWorld">the tile world for which to register the battle models</param>
    /// <returns>the coroutine progress of registering and preloading the battle models</returns>
    public Coroutine RegisterBattle(TileWorld tileWorld)
    {
        return this.StartCoroutine(this.RegisterBattle_Coroutine(tileWorld));
    }

    #endregion

    #region -- Auxiliary methods --

    private IEnumerator RegisterPreBattle_Coroutine(TileWorld tileWorld)
    {
        if (!this.AssertIsReady())
        {
            yield break;
        }

        // IsReady stays false until allocation finishes, which makes public calls fail the ready
        // check in the meantime.
        this.IsReady = false;

        // Global VFX are registered before the defender entities.
        this.RegisterGlobalVFX();
        this.RegisterDefenderEntities(tileWorld);
        
		yield return this.StartCoroutine(this.AllocateModels());
        
        this.IsReady = true;
    }

    private IEnumerator RegisterBattle_Coroutine(TileWorld tileWorld)
    {
        if (!this.AssertIsReady())
        {
            yield break;
        }

        this.IsReady = false;
        
        this.RegisterAttackerEntities(tileWorld);

        // IsReady is not restored if this coroutine stops early, for example when its object is
        // disabled.
        yield return this.StartCoroutine(this.AllocateModels()); // while preloading is in progress, this component will not be available.

        this.IsReady = true;
    }

    private bool AssertIsReady()
    {
        if (!this.IsReady)
        {
            Logger.Error(LogChannel.Gameplay,
                         "EntityModelFactory cannot be used until it's ready. (i.e.: RegisterPreBattle and RegisterBattle must NOT be in progress)");
            return false;
        }

        return true;
    }

    private IEnumerator AllocateModels()
    {
        // create / re-allocate all the pooled instances of the buildings / troops to be used
        foreach (PoolEntry entry in this.entitiesToModelTemplates.Values)
        {
            // Templates the model factory has already allocated are skipped, so allocation adds no
            // instances to an existing pool.
            if (!this.modelFactory.IsModelAllocated(entry.modelTemplate) && entry.poolSize > 0)
            {
                yield return this.modelFactory.AllocateModels(entry.modelTemplate, entry.poolSize, entry.tag, entry.emptyPoolPolicy, entry.pooledInstanceConstructor);
            }
        }
    }
	
    private void RegisterDefenderEntities(TileWorld tileWorld)
    {
		PoolSizeByAsset poolsByAsset = new PoolSizeByAsset();
		
		// Building stuff
		foreach(TileEntity entity in tileWorld.Entities.Entities)
		{
			EntityTemplate entityTemplate = entity.Template;
			
			// Each defender building adds one to its pool entry, so the entry grows with the
			// number of copies.
			this.RegisterModelTemplate(entityTemplate, 1);
			
			// Take abilities into account
			if(entity.Abilities != null && entity.Abilities.PrimaryAbility != null)
			{
				PooledAssetFinder.FindNestedPooledAssets(entity.Abilities.PrimaryAbility, poolsByAsset);
			}
			
			// Cache FX for when a building dies
			BuildingTemplate buildingTemplate = entityTemplate as BuildingTemplate;
		    if (buildingTemplate != null && buildingTemplate.fxGroup != null)
            {
                // Death FX are tagged as attack, so ClearForTag(ATTACK_TAG) also removes them at
                // the next battle.
                this.RegisterModelTemplate(buildingTemplate.fxGroup.onDeath, 1, ATTACK_TAG);
            }
		}
		
		// Dig for nested relevant assets in entities
		RegisterNestedVFXForEntities(tileWorld.Entities.Entities.Select(a => a.Template), string.Empty, poolsByAsset);
    }

    private void RegisterAttackerEntities(TileWorld tileWorld)
    {
        // Attack-tagged entries from the previous battle are removed before the new attackers are
        // registered.
        this.ClearForTag(ATTACK_TAG);

		// we add extra squad members if there are supporters
		int squadSizeBoost = tileWorld.AttackerState.GetSquadSizeBoostAmount();

        // troops
        foreach (Squad squad in tileWorld.AttackerState.SquadsGiven)
        {
            // attacker squads have no banners, instead the portal troops have banners
            if (squad.PortalTroop == null) continue;
			
			// Cache troop models on squad
			List<TroopTemplate> troops = squad.GetTroops(squadSizeBoost);
            foreach (TroopTemplate troop in troops)
            {
                // Only troops with no view, or with batching enabled, are registered here.
                if (troop.view == null || troop.view.useBatching)
                {
                    this.RegisterModelTemplate(troop, 1, squad.Banner, ATTACK_TAG);

                    // cache the removal overlay for the attacking squad units
                    this.RegisterModelTemplate(troop.view != null ? troop.view.deathRemovalOverlay : null, 1, ATTACK_TAG);
                }
            }
			
            // banner overlays
            this.RegisterModelTemplate(squad.Banner.deployFx, 1, ATTACK_TAG);
            // One spawn FX is pooled for each troop in the squad, including the boosted members.
            this.RegisterModelTemplate(squad.Banner.troopSpawnFx, troops.Count, ATTACK_TAG);
			
			// Dig for nested relevant assets in squad
			RegisterNestedVFXForEntities(troops.Select(t => (EntityTemplate)t), ATTACK_TAG);
        }
    }
	
	/// <summary>
	/// Registers global VFX common to all levels
	/// </summary>
	private void RegisterGlobalVFX()
	{
		if (Config.Shared.globals.buildingDamage != null)
        {
            this.RegisterModelTemplate(Config.Shared.globals.buildingDamage,
                                       ConfigUtils.GetPoolSize(Config.Shared.globals.buildingDamagePool),
                                       string.Empty,
                                       this.PooledVFXConstructor);
        }
        if (Config.Shared.globals.troopDamage != null)
        {
            this.RegisterModelTemplate(Config.Shared.globals.troopDamage,
                                       ConfigUtils.GetPoolSize(Config.Shared.globals.troopDamagePool),
                                       string.Empty,
                                       this.PooledVFXConstructor);
        }
        
	}
	
	/// <summary>
	/// Registers nested VFX common to given entities
	/// </summary>
	private void RegisterNestedVFXForEntities(IEnumerable<EntityTemplate> entities, string tag, PoolSizeByAsset poolsByAsset = null)
	{
		// Dig for nested relevant assets in entity
		PoolSizeByAsset pools = poolsByAsset ?? new PoolSizeByAsset();
		// When a pool map is passed in, it already holds the ability assets gathered earlier, so
		// those are registered along with the nested ones.
		PooledAssetFinder.FindNestedPooledAssets(entities, pools);
		
		// Pool
		foreach(KeyValuePair<UnityAsset, int> pool in pools)
		{
			RegisterModelTemplate(pool.Key, pool.Value, tag, PooledVFXConstructor);
		}
	}
	
	/// <summary>
	/// Constructor for a pooled VFX instance
	/// </summary>
	private void PooledVFXConstructor(PooledObject pooled)
	{
		pooled.gameObject.AddComponent<VFXResetter>();
	}
    #endregion
	
    private GameObject GetModelGameObject(EntityTemplate template)
    {
        // A null prefab path in the warning would throw, because template.prefab is dereferenced.
        GameObject asset = this.GetModelGameObject(template.prefab);
        if (asset == null)
        {
            Logger.Warn(string.Format("Cannot load model '{0}' for entity {1}", template.prefab.path, ConfigUtils.GetId(template)));
        }
        return asset;
    }

    private GameObject GetModelGameObject(UnityAsset asset)
    {
        GameObject model;
        if (asset == null)
        {
            // A null asset maps to a shared empty object, so callers always get a GameObject.
            model = this.BlankDummy;
        }
        else
        {
            model = ResourceLoader.Instance.Load(asset, false) as GameObject;
            if (model == null)
            {
                Logger.Warn(string.Format("Cannot load asset {0}", asset.id));

                model = this.LoadDummyModel();
            }
        }
        return model;
    }

    /// <summary>
    /// Removes/undoes all model templates of a previous battle that were registered to a certain <paramref name="tag"/>.
    /// </summary>
    /// <param name="tag">the tag for which to remove the models</param>
    private void ClearForTag(string tag)
    {
        this.Clear(kvp => kvp.Value.tag == tag);
    }

    /// <summary>
    /// Removes/undoes all model templates for a certain <paramref name="template"/>.
    /// </summary>
    /// <param name="template">the template for which to remove the models</param>
    public void ClearForEntity(EntityTemplate template)
    {
        if (!this.AssertIsReady())
        {
            return;
        }

        // Entity keys carry a type-name prefix, so the id is built the same way as the keys.
        string entityID = new EntityEntry(template).entityID;
        this.Clear(kvp => kvp.Key.entityID == entityID);
    }

    private void Clear(Predicate<KeyValuePair<EntityEntry, PoolEntry>> predicate)
    {
        List<GameObject> modelTemplates = new List<GameObject>();
        List<EntityEntry> keys = new List<EntityEntry>();
        foreach (KeyValuePair<EntityEntry, PoolEntry> kvp in this.entitiesToModelTemplates)
        {
            if (predicate(kvp))
            {
                keys.Add(kvp.Key);
                modelTemplates.Add(kvp.Value.modelTemplate);
                // Only banner-tinted templates are destroyed here, because the rest are loaded
                // prefab assets.
                if (!string.IsNullOrEmpty(kvp.Key.bannerID))
                {
                    // make sure that instances of models customised for banners are not accessible when a new instance is allocated
                    // without this, it can be possible to pinch a cached model slated for removal and have unpredicatable consequences
                    GameObject.Destroy(kvp.Value.modelTemplate);
                }
            }
        }

        // Keys are removed after the loop, since the dictionary cannot change while it is being
        // enumerated.
        keys.ForEach(key => this.entitiesToModelTemplates.Remove(key));
        foreach (GameObject modelTemplate in modelTemplates)
        {
            this.modelFactory.Clear(modelTemplate);
        }
    }

    private void RegisterModelTemplates<T>(ICollection<T> templates, int poolSize = 0, BannerTemplate banner = null, string tag = "") where T : EntityTemplate
    {
        foreach (EntityTemplate template in templates)
        {
            this.RegisterModelTemplate(template, poolSize, banner, tag);
        }
    }
    private void RegisterModelTemplate(EntityTemplate template, int poolSize = 0, BannerTemplate banner = null, string tag = "")
    {
        EntityEntry key = new EntityEntry(template, banner);
        if (!this.entitiesToModelTemplates.ContainsKey(key))
        {
            // create original model
            GameObject originalPrefab = this.GetModelGameObject(template);

            PoolEntry entry = new PoolEntry();
            entry.emptyPoolPolicy = Pool.EEmptyPoolPolicy.CreateNewInstance;
            // With a missing model this may be the blank dummy, which has no components, so it is
            // never pooled unless poolSize is above 0.
            entry.modelTemplate = originalPrefab;

            // Do not allow pooling or tagging models of attack buildings.
            if (originalPrefab.GetComponentsInChildren<EmblemSymbol>(true).Length == 0)
            {
                // check to see if we need instances
                // meshfilter/sharedmeshes and all particles work fine without
                // animations do not
                if (originalPrefab.GetComponentsInChildren<SkinnedMeshRenderer>(true).Length > 0 || poolSize > 0)
                {
                    entry.poolSize = poolSize;
                    entry.tag = tag;
                }
            }

            // salt with banner data
            if (banner != null)
            {
                // Each model and banner pair gets its own tinted copy, which is used as the pooled
                // template.
                GameObject finalPrefab = this.modelCustomiser.Customise(originalPrefab, banner);
                entry.modelTemplate = finalPrefab;
            }

            this.entitiesToModelTemplates.Add(key, entry);
        }
        else
        {
            PoolEntry entry = this.entitiesToModelTemplates[key];
            // A duplicate registration only grows the pool. The tag and template of the first
            // registration are kept.
            entry.poolSize += poolSize;
        }
    }

    /// <summary>
    /// Registers a model to the model factory after loading it from the given <paramref name="asset"/>.
    /// </summary>
    /// <param name="asset">The asset for which to register the model.</param>
    /// <param name="poolSize">Amount of instances to be pooled.</param>
    /// <param name="tag">Optional pool tag to be used for the instances.</param>
    private void RegisterModelTemplate(UnityAsset asset,
		int poolSize,
		string tag = "",
		Action<PooledObject> pooledInstanceConstructor = null)
    {
        if(asset == null)
        {
            return;
        }
        
        GameObject original = this.GetModelGameObject(asset);
        PoolEntry entry = new PoolEntry();
        entry.modelTemplate = original;
        entry.poolSize = poolSize;
        entry.tag = tag;
        // An empty asset pool returns nothing, whereas entity pools create a new instance.
        entry.emptyPoolPolicy = Pool.EEmptyPoolPolicy.ReturnNothing;
        entry.pooledInstanceConstructor = pooledInstanceConstructor;

        EntityEntry key = new EntityEntry(asset);
        if (!this.entitiesToModelTemplates.ContainsKey(key))
        {
            this.entitiesToModelTemplates.Add(key, entry);
        }
        else
        {
            // we already have an entry in here, so concat the pool sizes for the existing instance of the model
            PoolEntry prev = this.entitiesToModelTemplates[key];
            // The first template and tag are kept, the later constructor wins, and the sizes add
            // up. For example, 2 then 3 gives 5.
            entry.modelTemplate = prev.modelTemplate;
            entry.tag = prev.tag;
            entry.poolSize += prev.poolSize;
            this.entitiesToModelTemplates[key] = entry;
        }
    }
	
    /// <summary>
    /// Gets an instance of the model for the specified entity.
    /// </summary>
    /// <param name="owner">the entity used to register the model</param>
    /// <returns>an instance of the model</returns>
    public Model GetModelForEntity(TileEntity owner)
    {
        if (!this.AssertIsReady())
        {
            return null;
        }

        EntityEntry key = new EntityEntry(owner.Template, owner.Banner);

        Model model = null;

        if (!entitiesToModelTemplates.ContainsKey(key))
        {
            // An entity met after preloading is registered on demand. Its instance is created by
            // GetModel rather than preallocated.
            this.RegisterModelTemplate(owner.Template, 1, owner.Banner);
            // no point doing a fixup right now since our buildings/troops are already loaded
        }

        // The key exists at this point because the registration above always adds a missing key.
        model = this.modelFactory.GetModel(this.entitiesToModelTemplates[key].modelTemplate, owner.ViewPosition);

        if (model != null)
        {
            model.gameObject.SetActive(true);
        }

        return model;
    }

    public Model GetModelForAsset(UnityAsset asset, Vector3? position = null)
    {
        if (asset == null || !this.AssertIsReady())
        {
            return null;
        }

        EntityEntry key = new EntityEntry(asset);

        Model model = null;

        if (entitiesToModelTemplates.ContainsKey(key))
        {
            model = this.modelFactory.GetModel(this.entitiesToModelTemplates[key].modelTemplate, position);
        }
        else
        {
            this.RegisterModelTemplate(asset, 1);
            // no point doing a fixup right now since our buildings/troops are already loaded
            model = this.modelFactory.GetModel(this.entitiesToModelTemplates[key].modelTemplate, position);
        }

        if (model != null)
        {
            model.gameObject.SetActive(true);
        }

        return model;
    }
	
    private GameObject LoadDummyModel()
    {
        if (GameFeatures.Instance.Display_GreyBoxFallback)
        {
            // With the grey box feature enabled, missing assets are shown as a visible
            // placeholder.
            return (GameObject)Resources.Load("fallbacks/GreyBox");
        }
        else
        {
            return this.BlankDummy;
        }
    }
    private GameObject BlankDummy
    {
        get
        {
            // Unity's overloaded bool check also recreates the dummy if it has been destroyed.
            if (!this._blankDummy)
            {
                this._blankDummy = new GameObject("DummyModel");
            }
            return this._blankDummy;
        }
    }

    private void OnDestroy()
    {
        // Destroy the singleton instance.
        Instance = null;
    }

}
