/*
 * Holds a game configuration as typed arrays plus single config objects, reads and writes it
 * member by member under numeric tags, and finds array entries by string id. Each of the 73 arrays
 * has a private dictionary index that stays null until the first GetXById call for it, which
 * builds the index through init and then queries it through find; each GetXList method calls its
 * GetXById once per id. ReadKey handles one tag per call and replaces a whole member, while Write
 * emits each non-null member under the same tag. An index is built once and never cleared, so
 * reading should finish before the first lookup.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using raksha;
namespace com.torvinex.wolf.config {
	/// <summary>
	/// Overrides GetVersion, SetVersion, ReadKey and Write from RakshaDatabase; all lookup logic is
	/// here. Every index is an instance field, so two GameConfig objects never share entries or
	/// indexes.
	/// </summary>
	public class GameConfig: RakshaDatabase {	
        #region fields
        /// <summary>
        /// Id-to-entry indexes, one per array below, with each entry stored as object. Each stays
        /// null until its GetXById first runs, which fills it through init. The same dictionary
        /// then serves every later lookup, including those made through the GetXList methods.
        /// </summary>
        private Dictionary<string, object> buildingsById;
        private Dictionary<string, object> troopsById;
        private Dictionary<string, object> abilitiesById;
        private Dictionary<string, object> projectilesById;
        private Dictionary<string, object> effectsById;
        private Dictionary<string, object> bannersById;
        private Dictionary<string, object> spellsById;
        private Dictionary<string, object> campaignLevelsById;
        private Dictionary<string, object> formationsById;
        private Dictionary<string, object> titansById;
        private Dictionary<string, object> troopViewsById;
        private Dictionary<string, object> scalingSpritesById;
        private Dictionary<string, object> shopCategoriesById;
        private Dictionary<string, object> resourceBundlesById;
        private Dictionary<string, object> requirementsById;
        private Dictionary<string, object> upgradePathsById;
        private Dictionary<string, object> titanUpgradePathsById;
        /// <summary>
        /// Indexes AllianceRole entries from allianceRoleConfigs, matching the array's name rather
        /// than the element type's.
        /// </summary>
        private Dictionary<string, object> allianceRoleConfigsById;
        private Dictionary<string, object> perksById;
        private Dictionary<string, object> allianceProjectsById;
        private Dictionary<string, object> contestsById;
        private Dictionary<string, object> emblemsById;
        private Dictionary<string, object> patternsById;
        private Dictionary<string, object> flagColoursById;
        /// <summary>
        /// Indexes VillagerPathNode entries from villagerPaths.
        /// </summary>
        private Dictionary<string, object> villagerPathsById;
        private Dictionary<string, object> actionGroupsById;
        private Dictionary<string, object> playerSwitchesById;
        private Dictionary<string, object> unityAssetsById;
        /// <summary>
        /// Built from the array named newsFeedTemplate, singular, not from a field whose name
        /// matches this index.
        /// </summary>
        private Dictionary<string, object> newsFeedTemplatesById;
        private Dictionary<string, object> feedbackGroupsById;
        /// <summary>
        /// Built from the array named feedbackLayer, singular.
        /// </summary>
        private Dictionary<string, object> feedbackLayersById;
        private Dictionary<string, object> questsById;
        private Dictionary<string, object> playerStatsById;
        private Dictionary<string, object> notificationsById;
        private Dictionary<string, object> boostsById;
        private Dictionary<string, object> tooltipConfigsById;
        private Dictionary<string, object> shopChestsById;
        /// <summary>
        /// Built from the array named buildingFx.
        /// </summary>
        private Dictionary<string, object> buildingFxsById;
        private Dictionary<string, object> titanMasteryPathsById;
        private Dictionary<string, object> defensiveAbilitiesById;
        private Dictionary<string, object> inAppPurchaseSkusById;
        private Dictionary<string, object> inAppPurchaseBundleItemsById;
        private Dictionary<string, object> buildingInfoTemplatesById;
        private Dictionary<string, object> inAppPurchaseBundlesById;
        private Dictionary<string, object> inAppPurchaseBundleTimelinesById;
        /// <summary>
        /// Built from the array named pvpBattleConfig, which is an array despite its singular name.
        /// </summary>
        private Dictionary<string, object> pvpBattleConfigsById;
        private Dictionary<string, object> clientChestsById;
        private Dictionary<string, object> campaignGroupsById;
        private Dictionary<string, object> inAppPurchaseBundleTimelineStepsById;
        private Dictionary<string, object> raritiesById;
        private Dictionary<string, object> enhanceMaterialsById;
        private Dictionary<string, object> unityAssetBundlesById;
        private Dictionary<string, object> avatarsById;
        private Dictionary<string, object> alliancePortalsById;
        private Dictionary<string, object> fontsById;
        private Dictionary<string, object> canvasesById;
        private Dictionary<string, object> faqCategoriesById;
        private Dictionary<string, object> tutorialSlidesById;
        private Dictionary<string, object> poolsById;
        private Dictionary<string, object> dialogsById;
        private Dictionary<string, object> adjustEventsById;
        /// <summary>
        /// Built from the array named dailyRewardSchedule.
        /// </summary>
        private Dictionary<string, object> dailyRewardSchedulesById;
        private Dictionary<string, object> languageAssetsById;
        private Dictionary<string, object> dailyCampaignsById;
        private Dictionary<string, object> resourceVisualsById;
        private Dictionary<string, object> statuesById;
        private Dictionary<string, object> eventRewardsById;
        private Dictionary<string, object> spellCurvesById;
        private Dictionary<string, object> titanTrialsById;
        private Dictionary<string, object> evolutionMaterialsById;
        /// <summary>
        /// Built from the array named mithrilUpgradeData.
        /// </summary>
        private Dictionary<string, object> mithrilUpgradeDatasById;
        private Dictionary<string, object> relicTypesById;
        private Dictionary<string, object> relicsById;
        #endregion // fields

        #region properties
        /// <summary>
        /// Public fields that ReadKey fills and the accessors index. Each array starts empty rather
        /// than null. Before any read, a lookup builds an empty index and returns null, and Write
        /// still sees a non-null value. The link between a field and its tag number is set only in
        /// ReadKey and Write, not by the order of fields here.
        /// </summary>
        public BuildingTemplate[] buildings = new BuildingTemplate[0];
        public TroopTemplate[] troops = new TroopTemplate[0];
        public AbilityTemplate[] abilities = new AbilityTemplate[0];
        public ProjectileTemplate[] projectiles = new ProjectileTemplate[0];
        public EffectTemplate[] effects = new EffectTemplate[0];
        public BannerTemplate[] banners = new BannerTemplate[0];
        public SpellTemplate[] spells = new SpellTemplate[0];
        public CampaignLevel[] campaignLevels = new CampaignLevel[0];
        public Formation[] formations = new Formation[0];
        public TitanTemplate[] titans = new TitanTemplate[0];
        public TroopView[] troopViews = new TroopView[0];
        public ScalingSprite[] scalingSprites = new ScalingSprite[0];
        public ShopCategory[] shopCategories = new ShopCategory[0];
        public ResourceBundle[] resourceBundles = new ResourceBundle[0];
        /// <summary>
        /// Tag 18. Read with RequirementTemplate.ReadAndCreate passed to ReadObjects.
        /// </summary>
        public RequirementTemplate[] requirements = new RequirementTemplate[0];
        public UpgradePath[] upgradePaths = new UpgradePath[0];
        public TitanUpgradePath[] titanUpgradePaths = new TitanUpgradePath[0];
        public AllianceRole[] allianceRoleConfigs = new AllianceRole[0];
        /// <summary>
        /// Tag 23. Read with PerkTemplate.ReadAndCreate.
        /// </summary>
        public PerkTemplate[] perks = new PerkTemplate[0];
        public AllianceProjectTemplate[] allianceProjects = new AllianceProjectTemplate[0];
        public ContestTemplate[] contests = new ContestTemplate[0];
        public EmblemLayer[] emblems = new EmblemLayer[0];
        public PatternLayer[] patterns = new PatternLayer[0];
        public FlagColour[] flagColours = new FlagColour[0];
        public VillagerPathNode[] villagerPaths = new VillagerPathNode[0];
        public ActionGroup[] actionGroups = new ActionGroup[0];
        public PlayerSwitch[] playerSwitches = new PlayerSwitch[0];
        public UnityAsset[] unityAssets = new UnityAsset[0];
        /// <summary>
        /// An array despite the singular name; tag 33, indexed by newsFeedTemplatesById.
        /// </summary>
        public NewsFeedTemplate[] newsFeedTemplate = new NewsFeedTemplate[0];
        public FeedbackGroup[] feedbackGroups = new FeedbackGroup[0];
        public FeedbackLayer[] feedbackLayer = new FeedbackLayer[0];
        /// <summary>
        /// Tag 36. Read with QuestTemplate.ReadAndCreate.
        /// </summary>
        public QuestTemplate[] quests = new QuestTemplate[0];
        public PlayerStat[] playerStats = new PlayerStat[0];
        public NotificationTemplate[] notifications = new NotificationTemplate[0];
        /// <summary>
        /// Tag 39. Read with BaseBoost.ReadAndCreate and indexed by boostsById.
        /// </summary>
        public BaseBoost[] boosts = new BaseBoost[0];
        public TooltipConfig[] tooltipConfigs = new TooltipConfig[0];
        public ShopChestItem[] shopChests = new ShopChestItem[0];
        public BuildingFxGroup[] buildingFx = new BuildingFxGroup[0];
        public TitanMasteryPath[] titanMasteryPaths = new TitanMasteryPath[0];
        public DefensiveAbilityTemplate[] defensiveAbilities = new DefensiveAbilityTemplate[0];
        public InAppPurchaseSku[] inAppPurchaseSkus = new InAppPurchaseSku[0];
        public InAppPurchaseBundleItem[] inAppPurchaseBundleItems = new InAppPurchaseBundleItem[0];
        public BuildingInfoTemplate[] buildingInfoTemplates = new BuildingInfoTemplate[0];
        public InAppPurchaseBundle[] inAppPurchaseBundles = new InAppPurchaseBundle[0];
        public InAppPurchaseTimeline[] inAppPurchaseBundleTimelines = new InAppPurchaseTimeline[0];
        public PVPBattleConfig[] pvpBattleConfig = new PVPBattleConfig[0];
        public ClientChestTemplate[] clientChests = new ClientChestTemplate[0];
        public CampaignGroup[] campaignGroups = new CampaignGroup[0];
        /// <summary>
        /// Tag 54. Read with InAppPurchaseTimelineStep.ReadAndCreate.
        /// </summary>
        public InAppPurchaseTimelineStep[] inAppPurchaseBundleTimelineSteps = new InAppPurchaseTimelineStep[0];
        public Rarity[] rarities = new Rarity[0];
        public EnhanceMaterialTemplate[] enhanceMaterials = new EnhanceMaterialTemplate[0];
        public UnityAssetBundle[] unityAssetBundles = new UnityAssetBundle[0];
        public AvatarTemplate[] avatars = new AvatarTemplate[0];
        public AlliancePortalTemplate[] alliancePortals = new AlliancePortalTemplate[0];
        public FontConfig[] fonts = new FontConfig[0];
        public CanvasConfig[] canvases = new CanvasConfig[0];
        public FaqCategory[] faqCategories = new FaqCategory[0];
        public TutorialSlide[] tutorialSlides = new TutorialSlide[0];
        public AssetPoolConfig[] pools = new AssetPoolConfig[0];
        public DialogTemplate[] dialogs = new DialogTemplate[0];
        public AdjustEventTemplate[] adjustEvents = new AdjustEventTemplate[0];
        public DailyRewardSchedule[] dailyRewardSchedule = new DailyRewardSchedule[0];
        public LanguageAsset[] languageAssets = new LanguageAsset[0];
        public DailyCampaign[] dailyCampaigns = new DailyCampaign[0];
        public ResourceVisual[] resourceVisuals = new ResourceVisual[0];
        /// <summary>
        /// Tag 72. Tag 71 has no case in ReadKey, so statues is the last array before the jump to
        /// tag 100.
        /// </summary>
        public Statue[] statues = new Statue[0];
        /// <summary>
        /// DefaultValue from System.ComponentModel only attaches metadata and assigns nothing. The
        /// real starting value is the string.Empty initializer, and Write leaves an empty version
        /// out.
        /// </summary>
        [DefaultValue("")]
        public string version = string.Empty;
        /// <summary>
        /// The single objects start null and stay null unless their tag is read or they are
        /// assigned. They have no id index and no accessor here, so callers read the field and must
        /// handle null.
        /// </summary>
        [DefaultValue(null)]
        public Globals globals;
        [DefaultValue(null)]
        public UIConfig uiConfig;
        [DefaultValue(null)]
        public BattleConfig battleConfig;
        [DefaultValue(null)]
        public LeaderboardsDashboardConfig leaderboardConfig;
        [DefaultValue(null)]
        public VillagerConfig villagerConfig;
        [DefaultValue(null)]
        public FeatureConfig feature;
        [DefaultValue(null)]
        public UIDialogMigration uiDialogMigration;
        /// <summary>
        /// An array listed among the single objects. It arrives under tag 108 and has its own
        /// index, eventRewardsById.
        /// </summary>
        public EventReward[] eventRewards = new EventReward[0];
        [DefaultValue(null)]
        public WatchConfig watchConfig;
        /// <summary>
        /// Tag 110. Indexed by spellCurvesById.
        /// </summary>
        public SpellCurve[] spellCurves = new SpellCurve[0];
        /// <summary>
        /// Tag 111, the last handled tag before 120.
        /// </summary>
        public TitanTrial[] titanTrials = new TitanTrial[0];
        /// <summary>
        /// Tag 120. ReadKey has no case for tags 112 to 119.
        /// </summary>
        [DefaultValue(null)]
        public VideoConfig videoConfig;
        /// <summary>
        /// Tags 121, 122, 123 and 125 carry these arrays and relics. Tag 124 is relicConfig, the
        /// one single object among them.
        /// </summary>
        public EvolutionMaterialTemplate[] evolutionMaterials = new EvolutionMaterialTemplate[0];
        public MithrilUpgradeData[] mithrilUpgradeData = new MithrilUpgradeData[0];
        public RelicTypeData[] relicTypes = new RelicTypeData[0];
        [DefaultValue(null)]
        public RelicConfig relicConfig;
        public RelicData[] relics = new RelicData[0];
        #endregion // properties

        #region accessors
        /// <summary>
        /// A null id returns null without touching the index. Otherwise the ?? takes buildingsById
        /// if it exists. On the first call it is null, so init builds it from buildings, stores it
        /// through ref, and hands it to find. Example: with entries whose ids are "a" and "b",
        /// GetBuildingById("b") builds a two-key index and returns the second entry, and
        /// GetBuildingById("c") then returns null.
        /// </summary>
        public BuildingTemplate GetBuildingById(string id) {
            return id != null ? (BuildingTemplate) find(buildingsById ?? init<BuildingTemplate>(ref buildingsById, buildings, i => i.id), id) : null;
        }

        /// <summary>
        /// Keeps positions: result[i] is the entry for ids[i], or null when that id is null or
        /// unknown. The loop runs from the last index down to zero. Example: three ids give ilen 2,
        /// a result of length 3, and lookups at 2, 1, then 0. An empty ids gives ilen -1, a
        /// zero-length result and no iterations. A null ids throws at ids.Length.
        /// </summary>
        public BuildingTemplate[] GetBuildingsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new BuildingTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetBuildingById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 2 supplies troops. The cast to TroopTemplate holds because troopsById is filled only
        /// from the TroopTemplate[] troops.
        /// </summary>
        public TroopTemplate GetTroopById(string id) {
            return id != null ? (TroopTemplate) find(troopsById ?? init<TroopTemplate>(ref troopsById, troops, i => i.id), id) : null;
        }

        /// <summary>
        /// The result always has ids.Length slots, even when nothing matches, so callers must check
        /// each element for null.
        /// </summary>
        public TroopTemplate[] GetTroopsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TroopTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTroopById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 3. The first call walks all of abilities once to build abilitiesById; later calls
        /// are single dictionary lookups.
        /// </summary>
        public AbilityTemplate GetAbilityById(string id) {
            return id != null ? (AbilityTemplate) find(abilitiesById ?? init<AbilityTemplate>(ref abilitiesById, abilities, i => i.id), id) : null;
        }

        /// <summary>
        /// A repeated id yields the same entry at each of its positions, because every slot is
        /// resolved through the one shared index.
        /// </summary>
        public AbilityTemplate[] GetAbilitiesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AbilityTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetAbilityById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 4. The result is null both for a null id and for an id not in projectiles, and the
        /// caller cannot tell the two apart.
        /// </summary>
        public ProjectileTemplate GetProjectileById(string id) {
            return id != null ? (ProjectileTemplate) find(projectilesById ?? init<ProjectileTemplate>(ref projectilesById, projectiles, i => i.id), id) : null;
        }

        /// <summary>
        /// Example: ids {"x", null} gives ilen 1 and two slots. Slot 1 gets null straight from the
        /// null check, and slot 0 gets the projectile with id "x" or null.
        /// </summary>
        public ProjectileTemplate[] GetProjectilesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ProjectileTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetProjectileById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 5. If effects holds two entries with the same id, the one later in the array wins,
        /// because init assigns by key in array order.
        /// </summary>
        public EffectTemplate GetEffectById(string id) {
            return id != null ? (EffectTemplate) find(effectsById ?? init<EffectTemplate>(ref effectsById, effects, i => i.id), id) : null;
        }

        /// <summary>
        /// When effectsById does not exist yet, the first lookup inside this loop builds it, so
        /// that one call carries the cost of the whole index.
        /// </summary>
        public EffectTemplate[] GetEffectsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new EffectTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetEffectById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 6. Null slots in banners are skipped by init, so they never match any id.
        /// </summary>
        public BannerTemplate GetBannerById(string id) {
            return id != null ? (BannerTemplate) find(bannersById ?? init<BannerTemplate>(ref bannersById, banners, i => i.id), id) : null;
        }

        /// <summary>
        /// One unknown id does not stop the loop; every other position is still filled.
        /// </summary>
        public BannerTemplate[] GetBannersList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new BannerTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetBannerById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 7. Ids are matched with the dictionary's default string comparer, so "Fire" and
        /// "fire" are different keys.
        /// </summary>
        public SpellTemplate GetSpellById(string id) {
            return id != null ? (SpellTemplate) find(spellsById ?? init<SpellTemplate>(ref spellsById, spells, i => i.id), id) : null;
        }

        /// <summary>
        /// Resolution goes right to left, but each slot's result depends only on its own id, so the
        /// order has no effect on the output.
        /// </summary>
        public SpellTemplate[] GetSpellsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new SpellTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetSpellById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 9, since tag 8 has no case. An entry in campaignLevels whose id is null makes the
        /// first lookup throw while init builds the index.
        /// </summary>
        public CampaignLevel GetCampaignLevelById(string id) {
            return id != null ? (CampaignLevel) find(campaignLevelsById ?? init<CampaignLevel>(ref campaignLevelsById, campaignLevels, i => i.id), id) : null;
        }

        /// <summary>
        /// Example: ids {"l1", "l1"} returns the same CampaignLevel in both slots, or null in both
        /// if "l1" is absent.
        /// </summary>
        public CampaignLevel[] GetCampaignLevelsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new CampaignLevel[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetCampaignLevelById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 10. While formations is still the initial empty array, the index is built with zero
        /// keys and every lookup returns null.
        /// </summary>
        public Formation GetFormationById(string id) {
            return id != null ? (Formation) find(formationsById ?? init<Formation>(ref formationsById, formations, i => i.id), id) : null;
        }

        public Formation[] GetFormationsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new Formation[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetFormationById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 11. Lookups reuse titansById after the first call, so a later change to titans does
        /// not reach them.
        /// </summary>
        public TitanTemplate GetTitanById(string id) {
            return id != null ? (TitanTemplate) find(titansById ?? init<TitanTemplate>(ref titansById, titans, i => i.id), id) : null;
        }

        /// <summary>
        /// Positions line up with ids; nothing is filtered out or reordered.
        /// </summary>
        public TitanTemplate[] GetTitansList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TitanTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTitanById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 13, since tag 12 has no case. Keyed by each TroopView's id field through the i =&gt;
        /// i.id selector.
        /// </summary>
        public TroopView GetTroopViewById(string id) {
            return id != null ? (TroopView) find(troopViewsById ?? init<TroopView>(ref troopViewsById, troopViews, i => i.id), id) : null;
        }

        public TroopView[] GetTroopViewsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TroopView[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTroopViewById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 14. The index's initial capacity is scalingSprites.Length, so building it needs no
        /// resize even when no slot is null.
        /// </summary>
        public ScalingSprite GetScalingSpriteById(string id) {
            return id != null ? (ScalingSprite) find(scalingSpritesById ?? init<ScalingSprite>(ref scalingSpritesById, scalingSprites, i => i.id), id) : null;
        }

        /// <summary>
        /// A null ids array throws before result is allocated, because ids.Length is read first.
        /// </summary>
        public ScalingSprite[] GetScalingSpritesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ScalingSprite[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetScalingSpriteById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 16, since tag 15 has no case. A null id is rejected before the index is built, so
        /// that call never triggers init.
        /// </summary>
        public ShopCategory GetShopCategoryById(string id) {
            return id != null ? (ShopCategory) find(shopCategoriesById ?? init<ShopCategory>(ref shopCategoriesById, shopCategories, i => i.id), id) : null;
        }

        public ShopCategory[] GetShopCategoriesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ShopCategory[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetShopCategoryById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 17. The returned entry comes from resourceBundles itself, so it is the same entry
        /// found at that slot of the array.
        /// </summary>
        public ResourceBundle GetResourceBundleById(string id) {
            return id != null ? (ResourceBundle) find(resourceBundlesById ?? init<ResourceBundle>(ref resourceBundlesById, resourceBundles, i => i.id), id) : null;
        }

        /// <summary>
        /// Example: ids of length 1 gives ilen 0 and a single pass of the loop, at index 0.
        /// </summary>
        public ResourceBundle[] GetResourceBundlesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ResourceBundle[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetResourceBundleById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 18. Elements come from RequirementTemplate.ReadAndCreate, and they are indexed the
        /// same way as the other arrays.
        /// </summary>
        public RequirementTemplate GetRequirementById(string id) {
            return id != null ? (RequirementTemplate) find(requirementsById ?? init<RequirementTemplate>(ref requirementsById, requirements, i => i.id), id) : null;
        }

        public RequirementTemplate[] GetRequirementsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new RequirementTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetRequirementById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 20, since tag 19 has no case. Lookups into upgradePaths are average constant time
        /// once the index exists.
        /// </summary>
        public UpgradePath GetUpgradePathById(string id) {
            return id != null ? (UpgradePath) find(upgradePathsById ?? init<UpgradePath>(ref upgradePathsById, upgradePaths, i => i.id), id) : null;
        }

        /// <summary>
        /// An empty ids returns a new empty array without building upgradePathsById, since no
        /// lookup runs.
        /// </summary>
        public UpgradePath[] GetUpgradePathsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new UpgradePath[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetUpgradePathById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 21. Entries are TitanUpgradePath, held apart from upgradePaths in their own index.
        /// </summary>
        public TitanUpgradePath GetTitanUpgradePathById(string id) {
            return id != null ? (TitanUpgradePath) find(titanUpgradePathsById ?? init<TitanUpgradePath>(ref titanUpgradePathsById, titanUpgradePaths, i => i.id), id) : null;
        }

        public TitanUpgradePath[] GetTitanUpgradePathsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TitanUpgradePath[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTitanUpgradePathById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 22. The method name ends in ConfigById, but the result is an AllianceRole from
        /// allianceRoleConfigs.
        /// </summary>
        public AllianceRole GetAllianceRoleConfigById(string id) {
            return id != null ? (AllianceRole) find(allianceRoleConfigsById ?? init<AllianceRole>(ref allianceRoleConfigsById, allianceRoleConfigs, i => i.id), id) : null;
        }

        /// <summary>
        /// Each slot holds an AllianceRole or null, in the same order as ids.
        /// </summary>
        public AllianceRole[] GetAllianceRoleConfigsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AllianceRole[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetAllianceRoleConfigById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 23. Duplicate ids in perks keep the last one, because init assigns by key and does
        /// not use Add.
        /// </summary>
        public PerkTemplate GetPerkById(string id) {
            return id != null ? (PerkTemplate) find(perksById ?? init<PerkTemplate>(ref perksById, perks, i => i.id), id) : null;
        }

        public PerkTemplate[] GetPerksList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new PerkTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetPerkById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 24. Null id returns null immediately; a non-null id with no entry also returns null.
        /// </summary>
        public AllianceProjectTemplate GetAllianceProjectById(string id) {
            return id != null ? (AllianceProjectTemplate) find(allianceProjectsById ?? init<AllianceProjectTemplate>(ref allianceProjectsById, allianceProjects, i => i.id), id) : null;
        }

        /// <summary>
        /// Example: with ids {"p", "q", "r"} where only "q" exists, the result is {null, entry,
        /// null}.
        /// </summary>
        public AllianceProjectTemplate[] GetAllianceProjectsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AllianceProjectTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetAllianceProjectById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 25. The first call fixes contestsById to the contests array as it stands at that
        /// moment.
        /// </summary>
        public ContestTemplate GetContestById(string id) {
            return id != null ? (ContestTemplate) find(contestsById ?? init<ContestTemplate>(ref contestsById, contests, i => i.id), id) : null;
        }

        public ContestTemplate[] GetContestsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ContestTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetContestById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 26. The name says Emblem, but entries are EmblemLayer taken from emblems.
        /// </summary>
        public EmblemLayer GetEmblemById(string id) {
            return id != null ? (EmblemLayer) find(emblemsById ?? init<EmblemLayer>(ref emblemsById, emblems, i => i.id), id) : null;
        }

        public EmblemLayer[] GetEmblemsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new EmblemLayer[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetEmblemById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 27. Entries are PatternLayer taken from patterns.
        /// </summary>
        public PatternLayer GetPatternById(string id) {
            return id != null ? (PatternLayer) find(patternsById ?? init<PatternLayer>(ref patternsById, patterns, i => i.id), id) : null;
        }

        /// <summary>
        /// The result is freshly allocated on each call, so writing into it does not touch
        /// patterns.
        /// </summary>
        public PatternLayer[] GetPatternsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new PatternLayer[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetPatternById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 28. Matching is case-sensitive and exact, with no trimming of the id.
        /// </summary>
        public FlagColour GetFlagColourById(string id) {
            return id != null ? (FlagColour) find(flagColoursById ?? init<FlagColour>(ref flagColoursById, flagColours, i => i.id), id) : null;
        }

        public FlagColour[] GetFlagColoursList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new FlagColour[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetFlagColourById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 29. Returns a single VillagerPathNode whose id matches; the method name says Path.
        /// </summary>
        public VillagerPathNode GetVillagerPathById(string id) {
            return id != null ? (VillagerPathNode) find(villagerPathsById ?? init<VillagerPathNode>(ref villagerPathsById, villagerPaths, i => i.id), id) : null;
        }

        /// <summary>
        /// Each id maps to one node, and slots for missing nodes are null.
        /// </summary>
        public VillagerPathNode[] GetVillagerPathsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new VillagerPathNode[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetVillagerPathById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 30. A null entry inside actionGroups is skipped when the index is built, so it never
        /// causes a failure.
        /// </summary>
        public ActionGroup GetActionGroupById(string id) {
            return id != null ? (ActionGroup) find(actionGroupsById ?? init<ActionGroup>(ref actionGroupsById, actionGroups, i => i.id), id) : null;
        }

        public ActionGroup[] GetActionGroupsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ActionGroup[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetActionGroupById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 31. The method name is GetPlayerSwitcheById; GetPlayerSwitchesList calls it by that
        /// name.
        /// </summary>
        public PlayerSwitch GetPlayerSwitcheById(string id) {
            return id != null ? (PlayerSwitch) find(playerSwitchesById ?? init<PlayerSwitch>(ref playerSwitchesById, playerSwitches, i => i.id), id) : null;
        }

        /// <summary>
        /// Calls GetPlayerSwitcheById once per slot, from the last index down.
        /// </summary>
        public PlayerSwitch[] GetPlayerSwitchesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new PlayerSwitch[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetPlayerSwitcheById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 32. The index is sized to unityAssets.Length when first built.
        /// </summary>
        public UnityAsset GetUnityAssetById(string id) {
            return id != null ? (UnityAsset) find(unityAssetsById ?? init<UnityAsset>(ref unityAssetsById, unityAssets, i => i.id), id) : null;
        }

        public UnityAsset[] GetUnityAssetsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new UnityAsset[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetUnityAssetById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 33. Builds newsFeedTemplatesById from the newsFeedTemplate array.
        /// </summary>
        public NewsFeedTemplate GetNewsFeedTemplateById(string id) {
            return id != null ? (NewsFeedTemplate) find(newsFeedTemplatesById ?? init<NewsFeedTemplate>(ref newsFeedTemplatesById, newsFeedTemplate, i => i.id), id) : null;
        }

        /// <summary>
        /// Named GetNewsFeedTemplateList, without a plural. It fills one slot per id from
        /// GetNewsFeedTemplateById.
        /// </summary>
        public NewsFeedTemplate[] GetNewsFeedTemplateList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new NewsFeedTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetNewsFeedTemplateById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 34. Lookups return null until feedbackGroups holds an entry with that id and the
        /// index has been built from it.
        /// </summary>
        public FeedbackGroup GetFeedbackGroupById(string id) {
            return id != null ? (FeedbackGroup) find(feedbackGroupsById ?? init<FeedbackGroup>(ref feedbackGroupsById, feedbackGroups, i => i.id), id) : null;
        }

        public FeedbackGroup[] GetFeedbackGroupsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new FeedbackGroup[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetFeedbackGroupById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 35. Builds feedbackLayersById from the feedbackLayer array.
        /// </summary>
        public FeedbackLayer GetFeedbackLayerById(string id) {
            return id != null ? (FeedbackLayer) find(feedbackLayersById ?? init<FeedbackLayer>(ref feedbackLayersById, feedbackLayer, i => i.id), id) : null;
        }

        public FeedbackLayer[] GetFeedbackLayerList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new FeedbackLayer[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetFeedbackLayerById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 36. Quests come from QuestTemplate.ReadAndCreate, and the lookup treats them like
        /// any other array.
        /// </summary>
        public QuestTemplate GetQuestById(string id) {
            return id != null ? (QuestTemplate) find(questsById ?? init<QuestTemplate>(ref questsById, quests, i => i.id), id) : null;
        }

        /// <summary>
        /// Example: ids {"q1", null, "q3"} gives ilen 2; slot 1 is null, and slots 2 and 0 are
        /// looked up.
        /// </summary>
        public QuestTemplate[] GetQuestsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new QuestTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetQuestById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 37. The cast is to PlayerStat, the element type of playerStats.
        /// </summary>
        public PlayerStat GetPlayerStatById(string id) {
            return id != null ? (PlayerStat) find(playerStatsById ?? init<PlayerStat>(ref playerStatsById, playerStats, i => i.id), id) : null;
        }

        public PlayerStat[] GetPlayerStatsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new PlayerStat[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetPlayerStatById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 38. The first lookup pays for indexing every notification; later calls do not.
        /// </summary>
        public NotificationTemplate GetNotificationById(string id) {
            return id != null ? (NotificationTemplate) find(notificationsById ?? init<NotificationTemplate>(ref notificationsById, notifications, i => i.id), id) : null;
        }

        public NotificationTemplate[] GetNotificationsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new NotificationTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetNotificationById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 39. The cast is to BaseBoost, the declared element type of boosts.
        /// </summary>
        public BaseBoost GetBoostById(string id) {
            return id != null ? (BaseBoost) find(boostsById ?? init<BaseBoost>(ref boostsById, boosts, i => i.id), id) : null;
        }

        /// <summary>
        /// Every id is looked up separately through GetBoostById, so the index is shared across the
        /// whole loop.
        /// </summary>
        public BaseBoost[] GetBoostsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new BaseBoost[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetBoostById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 40. An unknown id returns null; no exception is thrown for a miss.
        /// </summary>
        public TooltipConfig GetTooltipConfigById(string id) {
            return id != null ? (TooltipConfig) find(tooltipConfigsById ?? init<TooltipConfig>(ref tooltipConfigsById, tooltipConfigs, i => i.id), id) : null;
        }

        public TooltipConfig[] GetTooltipConfigsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TooltipConfig[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTooltipConfigById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 41. The name says Chest, but entries are ShopChestItem from shopChests.
        /// </summary>
        public ShopChestItem GetShopChestById(string id) {
            return id != null ? (ShopChestItem) find(shopChestsById ?? init<ShopChestItem>(ref shopChestsById, shopChests, i => i.id), id) : null;
        }

        public ShopChestItem[] GetShopChestsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ShopChestItem[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetShopChestById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 42. Builds buildingFxsById from the buildingFx array of BuildingFxGroup.
        /// </summary>
        public BuildingFxGroup GetBuildingFxById(string id) {
            return id != null ? (BuildingFxGroup) find(buildingFxsById ?? init<BuildingFxGroup>(ref buildingFxsById, buildingFx, i => i.id), id) : null;
        }

        /// <summary>
        /// Named GetBuildingFxList; it returns one BuildingFxGroup or null per id.
        /// </summary>
        public BuildingFxGroup[] GetBuildingFxList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new BuildingFxGroup[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetBuildingFxById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 44, since tag 43 has no case. Entries come from titanMasteryPaths.
        /// </summary>
        public TitanMasteryPath GetTitanMasteryPathById(string id) {
            return id != null ? (TitanMasteryPath) find(titanMasteryPathsById ?? init<TitanMasteryPath>(ref titanMasteryPathsById, titanMasteryPaths, i => i.id), id) : null;
        }

        public TitanMasteryPath[] GetTitanMasteryPathsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TitanMasteryPath[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTitanMasteryPathById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 45. The cast is to DefensiveAbilityTemplate, separate from the abilities array.
        /// </summary>
        public DefensiveAbilityTemplate GetDefensiveAbilityById(string id) {
            return id != null ? (DefensiveAbilityTemplate) find(defensiveAbilitiesById ?? init<DefensiveAbilityTemplate>(ref defensiveAbilitiesById, defensiveAbilities, i => i.id), id) : null;
        }

        public DefensiveAbilityTemplate[] GetDefensiveAbilitiesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new DefensiveAbilityTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetDefensiveAbilityById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 46. Sku ids are compared exactly, so case must match the stored id.
        /// </summary>
        public InAppPurchaseSku GetInAppPurchaseSkuById(string id) {
            return id != null ? (InAppPurchaseSku) find(inAppPurchaseSkusById ?? init<InAppPurchaseSku>(ref inAppPurchaseSkusById, inAppPurchaseSkus, i => i.id), id) : null;
        }

        /// <summary>
        /// The result keeps the order of ids, so it lines up with any list those ids came from.
        /// </summary>
        public InAppPurchaseSku[] GetInAppPurchaseSkusList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new InAppPurchaseSku[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetInAppPurchaseSkuById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 47. Entries are InAppPurchaseBundleItem from inAppPurchaseBundleItems.
        /// </summary>
        public InAppPurchaseBundleItem GetInAppPurchaseBundleItemById(string id) {
            return id != null ? (InAppPurchaseBundleItem) find(inAppPurchaseBundleItemsById ?? init<InAppPurchaseBundleItem>(ref inAppPurchaseBundleItemsById, inAppPurchaseBundleItems, i => i.id), id) : null;
        }

        public InAppPurchaseBundleItem[] GetInAppPurchaseBundleItemsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new InAppPurchaseBundleItem[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetInAppPurchaseBundleItemById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 48. BuildingInfoTemplate entries have their own index, separate from the buildings
        /// index.
        /// </summary>
        public BuildingInfoTemplate GetBuildingInfoTemplateById(string id) {
            return id != null ? (BuildingInfoTemplate) find(buildingInfoTemplatesById ?? init<BuildingInfoTemplate>(ref buildingInfoTemplatesById, buildingInfoTemplates, i => i.id), id) : null;
        }

        public BuildingInfoTemplate[] GetBuildingInfoTemplatesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new BuildingInfoTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetBuildingInfoTemplateById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 49. Duplicate bundle ids resolve to the last one in inAppPurchaseBundles.
        /// </summary>
        public InAppPurchaseBundle GetInAppPurchaseBundleById(string id) {
            return id != null ? (InAppPurchaseBundle) find(inAppPurchaseBundlesById ?? init<InAppPurchaseBundle>(ref inAppPurchaseBundlesById, inAppPurchaseBundles, i => i.id), id) : null;
        }

        public InAppPurchaseBundle[] GetInAppPurchaseBundlesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new InAppPurchaseBundle[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetInAppPurchaseBundleById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 50. Builds inAppPurchaseBundleTimelinesById from inAppPurchaseBundleTimelines and
        /// returns an InAppPurchaseTimeline.
        /// </summary>
        public InAppPurchaseTimeline GetInAppPurchaseBundleTimelineById(string id) {
            return id != null ? (InAppPurchaseTimeline) find(inAppPurchaseBundleTimelinesById ?? init<InAppPurchaseTimeline>(ref inAppPurchaseBundleTimelinesById, inAppPurchaseBundleTimelines, i => i.id), id) : null;
        }

        public InAppPurchaseTimeline[] GetInAppPurchaseBundleTimelinesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new InAppPurchaseTimeline[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetInAppPurchaseBundleTimelineById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 51. Builds pvpBattleConfigsById from the pvpBattleConfig array.
        /// </summary>
        public PVPBattleConfig GetPvpBattleConfigById(string id) {
            return id != null ? (PVPBattleConfig) find(pvpBattleConfigsById ?? init<PVPBattleConfig>(ref pvpBattleConfigsById, pvpBattleConfig, i => i.id), id) : null;
        }

        /// <summary>
        /// Named GetPvpBattleConfigList. It returns PVPBattleConfig entries in the order of ids.
        /// </summary>
        public PVPBattleConfig[] GetPvpBattleConfigList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new PVPBattleConfig[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetPvpBattleConfigById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 52. Entries are ClientChestTemplate, kept apart from shopChests.
        /// </summary>
        public ClientChestTemplate GetClientChestById(string id) {
            return id != null ? (ClientChestTemplate) find(clientChestsById ?? init<ClientChestTemplate>(ref clientChestsById, clientChests, i => i.id), id) : null;
        }

        public ClientChestTemplate[] GetClientChestsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ClientChestTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetClientChestById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 53. A null slot in campaignGroups is skipped, not indexed.
        /// </summary>
        public CampaignGroup GetCampaignGroupById(string id) {
            return id != null ? (CampaignGroup) find(campaignGroupsById ?? init<CampaignGroup>(ref campaignGroupsById, campaignGroups, i => i.id), id) : null;
        }

        public CampaignGroup[] GetCampaignGroupsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new CampaignGroup[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetCampaignGroupById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 54. Steps are read through InAppPurchaseTimelineStep.ReadAndCreate, then indexed
        /// like the rest.
        /// </summary>
        public InAppPurchaseTimelineStep GetInAppPurchaseBundleTimelineStepById(string id) {
            return id != null ? (InAppPurchaseTimelineStep) find(inAppPurchaseBundleTimelineStepsById ?? init<InAppPurchaseTimelineStep>(ref inAppPurchaseBundleTimelineStepsById, inAppPurchaseBundleTimelineSteps, i => i.id), id) : null;
        }

        /// <summary>
        /// One slot per id; steps that cannot be found stay null.
        /// </summary>
        public InAppPurchaseTimelineStep[] GetInAppPurchaseBundleTimelineStepsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new InAppPurchaseTimelineStep[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetInAppPurchaseBundleTimelineStepById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 55. Rarity entries from rarities, keyed by their id field.
        /// </summary>
        public Rarity GetRarityById(string id) {
            return id != null ? (Rarity) find(raritiesById ?? init<Rarity>(ref raritiesById, rarities, i => i.id), id) : null;
        }

        public Rarity[] GetRaritiesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new Rarity[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetRarityById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 56. Returns an EnhanceMaterialTemplate from enhanceMaterials or null.
        /// </summary>
        public EnhanceMaterialTemplate GetEnhanceMaterialById(string id) {
            return id != null ? (EnhanceMaterialTemplate) find(enhanceMaterialsById ?? init<EnhanceMaterialTemplate>(ref enhanceMaterialsById, enhanceMaterials, i => i.id), id) : null;
        }

        public EnhanceMaterialTemplate[] GetEnhanceMaterialsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new EnhanceMaterialTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetEnhanceMaterialById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 57. UnityAssetBundle entries have their own index, separate from unityAssets.
        /// </summary>
        public UnityAssetBundle GetUnityAssetBundleById(string id) {
            return id != null ? (UnityAssetBundle) find(unityAssetBundlesById ?? init<UnityAssetBundle>(ref unityAssetBundlesById, unityAssetBundles, i => i.id), id) : null;
        }

        public UnityAssetBundle[] GetUnityAssetBundlesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new UnityAssetBundle[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetUnityAssetBundleById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 58. Entries are AvatarTemplate from avatars.
        /// </summary>
        public AvatarTemplate GetAvatarById(string id) {
            return id != null ? (AvatarTemplate) find(avatarsById ?? init<AvatarTemplate>(ref avatarsById, avatars, i => i.id), id) : null;
        }

        public AvatarTemplate[] GetAvatarsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AvatarTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetAvatarById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 59. Returns an AlliancePortalTemplate from alliancePortals or null.
        /// </summary>
        public AlliancePortalTemplate GetAlliancePortalById(string id) {
            return id != null ? (AlliancePortalTemplate) find(alliancePortalsById ?? init<AlliancePortalTemplate>(ref alliancePortalsById, alliancePortals, i => i.id), id) : null;
        }

        public AlliancePortalTemplate[] GetAlliancePortalsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AlliancePortalTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetAlliancePortalById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 60. Entries are FontConfig from fonts, indexed by id.
        /// </summary>
        public FontConfig GetFontById(string id) {
            return id != null ? (FontConfig) find(fontsById ?? init<FontConfig>(ref fontsById, fonts, i => i.id), id) : null;
        }

        public FontConfig[] GetFontsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new FontConfig[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetFontById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 61. The method name is GetCanvaseById; GetCanvasesList calls it by that name.
        /// </summary>
        public CanvasConfig GetCanvaseById(string id) {
            return id != null ? (CanvasConfig) find(canvasesById ?? init<CanvasConfig>(ref canvasesById, canvases, i => i.id), id) : null;
        }

        public CanvasConfig[] GetCanvasesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new CanvasConfig[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetCanvaseById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 62. FaqCategory entries from faqCategories.
        /// </summary>
        public FaqCategory GetFaqCategoryById(string id) {
            return id != null ? (FaqCategory) find(faqCategoriesById ?? init<FaqCategory>(ref faqCategoriesById, faqCategories, i => i.id), id) : null;
        }

        public FaqCategory[] GetFaqCategoriesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new FaqCategory[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetFaqCategoryById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 63. TutorialSlide entries from tutorialSlides.
        /// </summary>
        public TutorialSlide GetTutorialSlideById(string id) {
            return id != null ? (TutorialSlide) find(tutorialSlidesById ?? init<TutorialSlide>(ref tutorialSlidesById, tutorialSlides, i => i.id), id) : null;
        }

        /// <summary>
        /// Example: an empty ids array returns an empty array at once.
        /// </summary>
        public TutorialSlide[] GetTutorialSlidesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TutorialSlide[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTutorialSlideById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 64. The name says Pool, but entries are AssetPoolConfig from pools.
        /// </summary>
        public AssetPoolConfig GetPoolById(string id) {
            return id != null ? (AssetPoolConfig) find(poolsById ?? init<AssetPoolConfig>(ref poolsById, pools, i => i.id), id) : null;
        }

        public AssetPoolConfig[] GetPoolsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AssetPoolConfig[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetPoolById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 65. DialogTemplate entries from dialogs.
        /// </summary>
        public DialogTemplate GetDialogById(string id) {
            return id != null ? (DialogTemplate) find(dialogsById ?? init<DialogTemplate>(ref dialogsById, dialogs, i => i.id), id) : null;
        }

        public DialogTemplate[] GetDialogsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new DialogTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetDialogById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 66. AdjustEventTemplate entries from adjustEvents.
        /// </summary>
        public AdjustEventTemplate GetAdjustEventById(string id) {
            return id != null ? (AdjustEventTemplate) find(adjustEventsById ?? init<AdjustEventTemplate>(ref adjustEventsById, adjustEvents, i => i.id), id) : null;
        }

        public AdjustEventTemplate[] GetAdjustEventsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new AdjustEventTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetAdjustEventById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 67. Builds dailyRewardSchedulesById from the dailyRewardSchedule array.
        /// </summary>
        public DailyRewardSchedule GetDailyRewardScheduleById(string id) {
            return id != null ? (DailyRewardSchedule) find(dailyRewardSchedulesById ?? init<DailyRewardSchedule>(ref dailyRewardSchedulesById, dailyRewardSchedule, i => i.id), id) : null;
        }

        /// <summary>
        /// Named GetDailyRewardScheduleList, without a plural, and works like the other list
        /// methods.
        /// </summary>
        public DailyRewardSchedule[] GetDailyRewardScheduleList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new DailyRewardSchedule[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetDailyRewardScheduleById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 68. LanguageAsset entries from languageAssets.
        /// </summary>
        public LanguageAsset GetLanguageAssetById(string id) {
            return id != null ? (LanguageAsset) find(languageAssetsById ?? init<LanguageAsset>(ref languageAssetsById, languageAssets, i => i.id), id) : null;
        }

        public LanguageAsset[] GetLanguageAssetsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new LanguageAsset[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetLanguageAssetById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 69. DailyCampaign entries from dailyCampaigns.
        /// </summary>
        public DailyCampaign GetDailyCampaignById(string id) {
            return id != null ? (DailyCampaign) find(dailyCampaignsById ?? init<DailyCampaign>(ref dailyCampaignsById, dailyCampaigns, i => i.id), id) : null;
        }

        public DailyCampaign[] GetDailyCampaignsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new DailyCampaign[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetDailyCampaignById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 70. ResourceVisual entries from resourceVisuals.
        /// </summary>
        public ResourceVisual GetResourceVisualById(string id) {
            return id != null ? (ResourceVisual) find(resourceVisualsById ?? init<ResourceVisual>(ref resourceVisualsById, resourceVisuals, i => i.id), id) : null;
        }

        public ResourceVisual[] GetResourceVisualsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new ResourceVisual[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetResourceVisualById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 72. Statue entries from statues.
        /// </summary>
        public Statue GetStatueById(string id) {
            return id != null ? (Statue) find(statuesById ?? init<Statue>(ref statuesById, statues, i => i.id), id) : null;
        }

        public Statue[] GetStatuesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new Statue[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetStatueById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 108, the first array tag after the single objects that start at 101.
        /// </summary>
        public EventReward GetEventRewardById(string id) {
            return id != null ? (EventReward) find(eventRewardsById ?? init<EventReward>(ref eventRewardsById, eventRewards, i => i.id), id) : null;
        }

        public EventReward[] GetEventRewardsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new EventReward[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetEventRewardById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 110. SpellCurve entries from spellCurves, in an index separate from spells.
        /// </summary>
        public SpellCurve GetSpellCurveById(string id) {
            return id != null ? (SpellCurve) find(spellCurvesById ?? init<SpellCurve>(ref spellCurvesById, spellCurves, i => i.id), id) : null;
        }

        public SpellCurve[] GetSpellCurvesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new SpellCurve[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetSpellCurveById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 111. TitanTrial entries from titanTrials.
        /// </summary>
        public TitanTrial GetTitanTrialById(string id) {
            return id != null ? (TitanTrial) find(titanTrialsById ?? init<TitanTrial>(ref titanTrialsById, titanTrials, i => i.id), id) : null;
        }

        public TitanTrial[] GetTitanTrialsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new TitanTrial[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetTitanTrialById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 121. EvolutionMaterialTemplate entries have their own index, separate from
        /// enhanceMaterials.
        /// </summary>
        public EvolutionMaterialTemplate GetEvolutionMaterialById(string id) {
            return id != null ? (EvolutionMaterialTemplate) find(evolutionMaterialsById ?? init<EvolutionMaterialTemplate>(ref evolutionMaterialsById, evolutionMaterials, i => i.id), id) : null;
        }

        public EvolutionMaterialTemplate[] GetEvolutionMaterialsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new EvolutionMaterialTemplate[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetEvolutionMaterialById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 122. Builds mithrilUpgradeDatasById from the mithrilUpgradeData array.
        /// </summary>
        public MithrilUpgradeData GetMithrilUpgradeDataById(string id) {
            return id != null ? (MithrilUpgradeData) find(mithrilUpgradeDatasById ?? init<MithrilUpgradeData>(ref mithrilUpgradeDatasById, mithrilUpgradeData, i => i.id), id) : null;
        }

        /// <summary>
        /// Named GetMithrilUpgradeDataList. It returns one MithrilUpgradeData or null per id.
        /// </summary>
        public MithrilUpgradeData[] GetMithrilUpgradeDataList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new MithrilUpgradeData[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetMithrilUpgradeDataById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 123. Returns a RelicTypeData; the method name drops the Data suffix.
        /// </summary>
        public RelicTypeData GetRelicTypeById(string id) {
            return id != null ? (RelicTypeData) find(relicTypesById ?? init<RelicTypeData>(ref relicTypesById, relicTypes, i => i.id), id) : null;
        }

        public RelicTypeData[] GetRelicTypesList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new RelicTypeData[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetRelicTypeById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Tag 125. Returns a RelicData from relics. It is unrelated to relicConfig, tag 124, which
        /// has no index.
        /// </summary>
        public RelicData GetRelicById(string id) {
            return id != null ? (RelicData) find(relicsById ?? init<RelicData>(ref relicsById, relics, i => i.id), id) : null;
        }

        /// <summary>
        /// Output length equals ids.Length; unknown relic ids leave null slots.
        /// </summary>
        public RelicData[] GetRelicsList(string[] ids) {
            var ilen = ids.Length - 1;
            var result = new RelicData[ilen + 1];
            for (; ilen >= 0; --ilen) {
                result[ilen] = GetRelicById(ids[ilen]);
            }
            return result;
        }

        /// <summary>
        /// Builds a new index from items and stores it in the caller's field through ref before
        /// returning it, which lets each accessor's ?? both fill and use the cache in one
        /// expression. Example: ids "a", "b", "a" give two keys, with "a" mapped to the third item.
        /// A null items array throws at items.Length.
        /// </summary>
        private static Dictionary<string, object> init<T>(ref Dictionary<string, object> map, T[] items, Func<T, string> getId) {
            map = new Dictionary<string, object>(items.Length);
            foreach (var item in items) {
                // Null slots are passed over, so they never reach getId and are simply not
                // findable.
                if (item != null) {
                    // The indexer is used instead of Add, so a duplicate id overwrites the earlier
                    // entry rather than throwing. An item whose id is null makes the indexer throw
                    // ArgumentNullException.
                    map[getId(item)] = item;
                }
            }
            return map;
        }

        /// <summary>
        /// Returns the stored entry, or null on a miss, because TryGetValue sets value to null when
        /// the key is absent and its bool result is ignored. Every caller checks id for null first;
        /// a null key here would throw ArgumentNullException. Matching uses the default string
        /// comparer, which is ordinal and case-sensitive.
        /// </summary>
        private static object find(Dictionary<string, object> map, string id) {
            object value;
            map.TryGetValue(id, out value);
            return value;
        }

        #endregion // accessors

        #region serialization
        /// <summary>
        /// Returns version as it stands: string.Empty before any read, otherwise the value from tag
        /// 100 or from SetVersion.
        /// </summary>
        public override string GetVersion() {
            return version;
        }

        /// <summary>
        /// After this call, Write emits the value under tag 100 unless it is null or empty.
        /// </summary>
        public override void SetVersion(string ver) {
            version = ver;
        }

        /// <summary>
        /// Receives one field tag, with the input ready to read that field's value. Each known tag
        /// replaces its field wholesale, so a tag seen twice keeps the later value. Fields whose
        /// tag never arrives keep their initial empty array or null.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input) {
            switch (_key) {
            // Array tags run from 1 to 72, and version plus the single objects start at 100. Tags
            // 8, 12, 15, 19, 43 and 71 have no case and fall to default.
            case 1:
                buildings = (BuildingTemplate[]) _input.ReadObjects(typeof(BuildingTemplate));
                break;
            case 2:
                troops = (TroopTemplate[]) _input.ReadObjects(typeof(TroopTemplate));
                break;
            case 3:
                abilities = (AbilityTemplate[]) _input.ReadObjects(typeof(AbilityTemplate));
                break;
            case 4:
                projectiles = (ProjectileTemplate[]) _input.ReadObjects(typeof(ProjectileTemplate));
                break;
            case 5:
                effects = (EffectTemplate[]) _input.ReadObjects(typeof(EffectTemplate));
                break;
            case 6:
                banners = (BannerTemplate[]) _input.ReadObjects(typeof(BannerTemplate));
                break;
            case 7:
                spells = (SpellTemplate[]) _input.ReadObjects(typeof(SpellTemplate));
                break;
            case 9:
                campaignLevels = (CampaignLevel[]) _input.ReadObjects(typeof(CampaignLevel));
                break;
            case 10:
                formations = (Formation[]) _input.ReadObjects(typeof(Formation));
                break;
            case 11:
                titans = (TitanTemplate[]) _input.ReadObjects(typeof(TitanTemplate));
                break;
            case 13:
                troopViews = (TroopView[]) _input.ReadObjects(typeof(TroopView));
                break;
            case 14:
                scalingSprites = (ScalingSprite[]) _input.ReadObjects(typeof(ScalingSprite));
                break;
            case 16:
                shopCategories = (ShopCategory[]) _input.ReadObjects(typeof(ShopCategory));
                break;
            case 17:
                resourceBundles = (ResourceBundle[]) _input.ReadObjects(typeof(ResourceBundle));
                break;
            case 18:
                // Unlike the plain cases, which pass only the type, this one also passes
                // RequirementTemplate.ReadAndCreate to ReadObjects. Tags 23, 36, 39 and 54 use the
                // same two-argument form.
                requirements = (RequirementTemplate[]) _input.ReadObjects(typeof(RequirementTemplate), RequirementTemplate.ReadAndCreate);
                break;
            case 20:
                upgradePaths = (UpgradePath[]) _input.ReadObjects(typeof(UpgradePath));
                break;
            case 21:
                titanUpgradePaths = (TitanUpgradePath[]) _input.ReadObjects(typeof(TitanUpgradePath));
                break;
            case 22:
                allianceRoleConfigs = (AllianceRole[]) _input.ReadObjects(typeof(AllianceRole));
                break;
            case 23:
                // Second of the five tags that pass a ReadAndCreate method alongside the type.
                perks = (PerkTemplate[]) _input.ReadObjects(typeof(PerkTemplate), PerkTemplate.ReadAndCreate);
                break;
            case 24:
                allianceProjects = (AllianceProjectTemplate[]) _input.ReadObjects(typeof(AllianceProjectTemplate));
                break;
            case 25:
                contests = (ContestTemplate[]) _input.ReadObjects(typeof(ContestTemplate));
                break;
            case 26:
                emblems = (EmblemLayer[]) _input.ReadObjects(typeof(EmblemLayer));
                break;
            case 27:
                patterns = (PatternLayer[]) _input.ReadObjects(typeof(PatternLayer));
                break;
            case 28:
                flagColours = (FlagColour[]) _input.ReadObjects(typeof(FlagColour));
                break;
            case 29:
                villagerPaths = (VillagerPathNode[]) _input.ReadObjects(typeof(VillagerPathNode));
                break;
            case 30:
                actionGroups = (ActionGroup[]) _input.ReadObjects(typeof(ActionGroup));
                break;
            case 31:
                playerSwitches = (PlayerSwitch[]) _input.ReadObjects(typeof(PlayerSwitch));
                break;
            case 32:
                unityAssets = (UnityAsset[]) _input.ReadObjects(typeof(UnityAsset));
                break;
            case 33:
                newsFeedTemplate = (NewsFeedTemplate[]) _input.ReadObjects(typeof(NewsFeedTemplate));
                break;
            case 34:
                feedbackGroups = (FeedbackGroup[]) _input.ReadObjects(typeof(FeedbackGroup));
                break;
            case 35:
                feedbackLayer = (FeedbackLayer[]) _input.ReadObjects(typeof(FeedbackLayer));
                break;
            case 36:
                // Quests also pass their own ReadAndCreate.
                quests = (QuestTemplate[]) _input.ReadObjects(typeof(QuestTemplate), QuestTemplate.ReadAndCreate);
                break;
            case 37:
                playerStats = (PlayerStat[]) _input.ReadObjects(typeof(PlayerStat));
                break;
            case 38:
                notifications = (NotificationTemplate[]) _input.ReadObjects(typeof(NotificationTemplate));
                break;
            case 39:
                // Boosts pass BaseBoost.ReadAndCreate, and the resulting array is cast to
                // BaseBoost[].
                boosts = (BaseBoost[]) _input.ReadObjects(typeof(BaseBoost), BaseBoost.ReadAndCreate);
                break;
            case 40:
                tooltipConfigs = (TooltipConfig[]) _input.ReadObjects(typeof(TooltipConfig));
                break;
            case 41:
                shopChests = (ShopChestItem[]) _input.ReadObjects(typeof(ShopChestItem));
                break;
            case 42:
                buildingFx = (BuildingFxGroup[]) _input.ReadObjects(typeof(BuildingFxGroup));
                break;
            case 44:
                titanMasteryPaths = (TitanMasteryPath[]) _input.ReadObjects(typeof(TitanMasteryPath));
                break;
            case 45:
                defensiveAbilities = (DefensiveAbilityTemplate[]) _input.ReadObjects(typeof(DefensiveAbilityTemplate));
                break;
            case 46:
                inAppPurchaseSkus = (InAppPurchaseSku[]) _input.ReadObjects(typeof(InAppPurchaseSku));
                break;
            case 47:
                inAppPurchaseBundleItems = (InAppPurchaseBundleItem[]) _input.ReadObjects(typeof(InAppPurchaseBundleItem));
                break;
            case 48:
                buildingInfoTemplates = (BuildingInfoTemplate[]) _input.ReadObjects(typeof(BuildingInfoTemplate));
                break;
            case 49:
                inAppPurchaseBundles = (InAppPurchaseBundle[]) _input.ReadObjects(typeof(InAppPurchaseBundle));
                break;
            case 50:
                inAppPurchaseBundleTimelines = (InAppPurchaseTimeline[]) _input.ReadObjects(typeof(InAppPurchaseTimeline));
                break;
            case 51:
                pvpBattleConfig = (PVPBattleConfig[]) _input.ReadObjects(typeof(PVPBattleConfig));
                break;
            case 52:
                clientChests = (ClientChestTemplate[]) _input.ReadObjects(typeof(ClientChestTemplate));
                break;
            case 53:
                campaignGroups = (CampaignGroup[]) _input.ReadObjects(typeof(CampaignGroup));
                break;
            case 54:
                // Last of the five ReadAndCreate tags.
                inAppPurchaseBundleTimelineSteps = (InAppPurchaseTimelineStep[]) _input.ReadObjects(typeof(InAppPurchaseTimelineStep), InAppPurchaseTimelineStep.ReadAndCreate);
                break;
            case 55:
                rarities = (Rarity[]) _input.ReadObjects(typeof(Rarity));
                break;
            case 56:
                enhanceMaterials = (EnhanceMaterialTemplate[]) _input.ReadObjects(typeof(EnhanceMaterialTemplate));
                break;
            case 57:
                unityAssetBundles = (UnityAssetBundle[]) _input.ReadObjects(typeof(UnityAssetBundle));
                break;
            case 58:
                avatars = (AvatarTemplate[]) _input.ReadObjects(typeof(AvatarTemplate));
                break;
            case 59:
                alliancePortals = (AlliancePortalTemplate[]) _input.ReadObjects(typeof(AlliancePortalTemplate));
                break;
            case 60:
                fonts = (FontConfig[]) _input.ReadObjects(typeof(FontConfig));
                break;
            case 61:
                canvases = (CanvasConfig[]) _input.ReadObjects(typeof(CanvasConfig));
                break;
            case 62:
                faqCategories = (FaqCategory[]) _input.ReadObjects(typeof(FaqCategory));
                break;
            case 63:
                tutorialSlides = (TutorialSlide[]) _input.ReadObjects(typeof(TutorialSlide));
                break;
            case 64:
                pools = (AssetPoolConfig[]) _input.ReadObjects(typeof(AssetPoolConfig));
                break;
            case 65:
                dialogs = (DialogTemplate[]) _input.ReadObjects(typeof(DialogTemplate));
                break;
            case 66:
                adjustEvents = (AdjustEventTemplate[]) _input.ReadObjects(typeof(AdjustEventTemplate));
                break;
            case 67:
                dailyRewardSchedule = (DailyRewardSchedule[]) _input.ReadObjects(typeof(DailyRewardSchedule));
                break;
            case 68:
                languageAssets = (LanguageAsset[]) _input.ReadObjects(typeof(LanguageAsset));
                break;
            case 69:
                dailyCampaigns = (DailyCampaign[]) _input.ReadObjects(typeof(DailyCampaign));
                break;
            case 70:
                resourceVisuals = (ResourceVisual[]) _input.ReadObjects(typeof(ResourceVisual));
                break;
            case 72:
                statues = (Statue[]) _input.ReadObjects(typeof(Statue));
                break;
            // Read as a plain string. Write leaves out an empty version, so empty survives a write
            // and read as an absent tag, and the field stays string.Empty.
            case 100:
                version = _input.ReadString();
                break;
            // Single objects use ReadObject instead of ReadObjects, and the result is cast to one
            // instance.
            case 101:
                globals = (Globals) _input.ReadObject(typeof(Globals));
                break;
            case 102:
                uiConfig = (UIConfig) _input.ReadObject(typeof(UIConfig));
                break;
            case 103:
                battleConfig = (BattleConfig) _input.ReadObject(typeof(BattleConfig));
                break;
            case 104:
                leaderboardConfig = (LeaderboardsDashboardConfig) _input.ReadObject(typeof(LeaderboardsDashboardConfig));
                break;
            case 105:
                villagerConfig = (VillagerConfig) _input.ReadObject(typeof(VillagerConfig));
                break;
            case 106:
                feature = (FeatureConfig) _input.ReadObject(typeof(FeatureConfig));
                break;
            case 107:
                uiDialogMigration = (UIDialogMigration) _input.ReadObject(typeof(UIDialogMigration));
                break;
            case 108:
                eventRewards = (EventReward[]) _input.ReadObjects(typeof(EventReward));
                break;
            case 109:
                watchConfig = (WatchConfig) _input.ReadObject(typeof(WatchConfig));
                break;
            case 110:
                spellCurves = (SpellCurve[]) _input.ReadObjects(typeof(SpellCurve));
                break;
            case 111:
                titanTrials = (TitanTrial[]) _input.ReadObjects(typeof(TitanTrial));
                break;
            // After tag 111 the next handled tag is 120; tags 112 to 119 go to default.
            case 120:
                videoConfig = (VideoConfig) _input.ReadObject(typeof(VideoConfig));
                break;
            case 121:
                evolutionMaterials = (EvolutionMaterialTemplate[]) _input.ReadObjects(typeof(EvolutionMaterialTemplate));
                break;
            case 122:
                mithrilUpgradeData = (MithrilUpgradeData[]) _input.ReadObjects(typeof(MithrilUpgradeData));
                break;
            case 123:
                relicTypes = (RelicTypeData[]) _input.ReadObjects(typeof(RelicTypeData));
                break;
            case 124:
                relicConfig = (RelicConfig) _input.ReadObject(typeof(RelicConfig));
                break;
            case 125:
                relics = (RelicData[]) _input.ReadObjects(typeof(RelicData));
                break;
            // Any tag without a case is skipped, including the gaps in numbering and anything
            // above 125, so the remaining fields can still be read.
            default:
                _input.Skip();
                break;
            }
        }

        /// <summary>
        /// Emits each non-null member under the same tag that ReadKey uses for it: the arrays in
        /// tag order from 1 to 72, then 100 to 125. If a tag changed on one side only, a read would
        /// put that data into another field, or skip it through default.
        /// </summary>
        public override void Write(ProtoOutput _output) {
            // Arrays start empty, not null, so these checks leave out only arrays that have been
            // set to null.
            if (buildings != null) {
                _output.Write(1u, buildings);
            }
            if (troops != null) {
                _output.Write(2u, troops);
            }
            if (abilities != null) {
                _output.Write(3u, abilities);
            }
            if (projectiles != null) {
                _output.Write(4u, projectiles);
            }
            if (effects != null) {
                _output.Write(5u, effects);
            }
            if (banners != null) {
                _output.Write(6u, banners);
            }
            if (spells != null) {
                _output.Write(7u, spells);
            }
            if (campaignLevels != null) {
                _output.Write(9u, campaignLevels);
            }
            if (formations != null) {
                _output.Write(10u, formations);
            }
            if (titans != null) {
                _output.Write(11u, titans);
            }
            if (troopViews != null) {
                _output.Write(13u, troopViews);
            }
            if (scalingSprites != null) {
                _output.Write(14u, scalingSprites);
            }
            if (shopCategories != null) {
                _output.Write(16u, shopCategories);
            }
            if (resourceBundles != null) {
                _output.Write(17u, resourceBundles);
            }
            if (requirements != null) {
                _output.Write(18u, requirements);
            }
            if (upgradePaths != null) {
                _output.Write(20u, upgradePaths);
            }
            if (titanUpgradePaths != null) {
                _output.Write(21u, titanUpgradePaths);
            }
            if (allianceRoleConfigs != null) {
                _output.Write(22u, allianceRoleConfigs);
            }
            if (perks != null) {
                _output.Write(23u, perks);
            }
            if (allianceProjects != null) {
                _output.Write(24u, allianceProjects);
            }
            if (contests != null) {
                _output.Write(25u, contests);
            }
            if (emblems != null) {
                _output.Write(26u, emblems);
            }
            if (patterns != null) {
                _output.Write(27u, patterns);
            }
            if (flagColours != null) {
                _output.Write(28u, flagColours);
            }
            if (villagerPaths != null) {
                _output.Write(29u, villagerPaths);
            }
            if (actionGroups != null) {
                _output.Write(30u, actionGroups);
            }
            if (playerSwitches != null) {
                _output.Write(31u, playerSwitches);
            }
            if (unityAssets != null) {
                _output.Write(32u, unityAssets);
            }
            if (newsFeedTemplate != null) {
                _output.Write(33u, newsFeedTemplate);
            }
            if (feedbackGroups != null) {
                _output.Write(34u, feedbackGroups);
            }
            if (feedbackLayer != null) {
                _output.Write(35u, feedbackLayer);
            }
            if (quests != null) {
                _output.Write(36u, quests);
            }
            if (playerStats != null) {
                _output.Write(37u, playerStats);
            }
            if (notifications != null) {
                _output.Write(38u, notifications);
            }
            if (boosts != null) {
                _output.Write(39u, boosts);
            }
            if (tooltipConfigs != null) {
                _output.Write(40u, tooltipConfigs);
            }
            if (shopChests != null) {
                _output.Write(41u, shopChests);
            }
            if (buildingFx != null) {
                _output.Write(42u, buildingFx);
            }
            if (titanMasteryPaths != null) {
                _output.Write(44u, titanMasteryPaths);
            }
            if (defensiveAbilities != null) {
                _output.Write(45u, defensiveAbilities);
            }
            if (inAppPurchaseSkus != null) {
                _output.Write(46u, inAppPurchaseSkus);
            }
            if (inAppPurchaseBundleItems != null) {
                _output.Write(47u, inAppPurchaseBundleItems);
            }
            if (buildingInfoTemplates != null) {
                _output.Write(48u, buildingInfoTemplates);
            }
            if (inAppPurchaseBundles != null) {
                _output.Write(49u, inAppPurchaseBundles);
            }
            if (inAppPurchaseBundleTimelines != null) {
                _output.Write(50u, inAppPurchaseBundleTimelines);
            }
            if (pvpBattleConfig != null) {
                _output.Write(51u, pvpBattleConfig);
            }
            if (clientChests != null) {
                _output.Write(52u, clientChests);
            }
            if (campaignGroups != null) {
                _output.Write(53u, campaignGroups);
            }
            if (inAppPurchaseBundleTimelineSteps != null) {
                _output.Write(54u, inAppPurchaseBundleTimelineSteps);
            }
            if (rarities != null) {
                _output.Write(55u, rarities);
            }
            if (enhanceMaterials != null) {
                _output.Write(56u, enhanceMaterials);
            }
            if (unityAssetBundles != null) {
                _output.Write(57u, unityAssetBundles);
            }
            if (avatars != null) {
                _output.Write(58u, avatars);
            }
            if (alliancePortals != null) {
                _output.Write(59u, alliancePortals);
            }
            if (fonts != null) {
                _output.Write(60u, fonts);
            }
            if (canvases != null) {
                _output.Write(61u, canvases);
            }
            if (faqCategories != null) {
                _output.Write(62u, faqCategories);
            }
            if (tutorialSlides != null) {
                _output.Write(63u, tutorialSlides);
            }
            if (pools != null) {
                _output.Write(64u, pools);
            }
            if (dialogs != null) {
                _output.Write(65u, dialogs);
            }
            if (adjustEvents != null) {
                _output.Write(66u, adjustEvents);
            }
            if (dailyRewardSchedule != null) {
                _output.Write(67u, dailyRewardSchedule);
            }
            if (languageAssets != null) {
                _output.Write(68u, languageAssets);
            }
            if (dailyCampaigns != null) {
                _output.Write(69u, dailyCampaigns);
            }
            if (resourceVisuals != null) {
                _output.Write(70u, resourceVisuals);
            }
            if (statues != null) {
                _output.Write(72u, statues);
            }
            // Uses IsNullOrEmpty rather than a null check, so the initial string.Empty is not
            // written.
            if (!string.IsNullOrEmpty(version)) {
                _output.Write(100u, version);
            }
            // The single objects stay null until read or assigned, so each is written only when
            // present.
            if (globals != null) {
                _output.Write(101u, globals);
            }
            if (uiConfig != null) {
                _output.Write(102u, uiConfig);
            }
            if (battleConfig != null) {
                _output.Write(103u, battleConfig);
            }
            if (leaderboardConfig != null) {
                _output.Write(104u, leaderboardConfig);
            }
            if (villagerConfig != null) {
                _output.Write(105u, villagerConfig);
            }
            if (feature != null) {
                _output.Write(106u, feature);
            }
            if (uiDialogMigration != null) {
                _output.Write(107u, uiDialogMigration);
            }
            if (eventRewards != null) {
                _output.Write(108u, eventRewards);
            }
            if (watchConfig != null) {
                _output.Write(109u, watchConfig);
            }
            if (spellCurves != null) {
                _output.Write(110u, spellCurves);
            }
            if (titanTrials != null) {
                _output.Write(111u, titanTrials);
            }
            // Jumps from tag 111 to 120, matching the cases in ReadKey.
            if (videoConfig != null) {
                _output.Write(120u, videoConfig);
            }
            if (evolutionMaterials != null) {
                _output.Write(121u, evolutionMaterials);
            }
            if (mithrilUpgradeData != null) {
                _output.Write(122u, mithrilUpgradeData);
            }
            if (relicTypes != null) {
                _output.Write(123u, relicTypes);
            }
            if (relicConfig != null) {
                _output.Write(124u, relicConfig);
            }
            // Tag 125 is the last one written, matching the highest case in ReadKey.
            if (relics != null) {
                _output.Write(125u, relics);
            }
        }
        #endregion // serialization
    }
}
