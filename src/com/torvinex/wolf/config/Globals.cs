/*
 * Holds one record of game-wide settings and moves it to and from a keyed binary stream. Public
 * fields carry plain values and string ids. For each id there is a JsonIgnore property that
 * resolves the id through GetDb<GameConfig>() on first read and keeps the result in a private
 * cache field, so the binary output written here carries only the ids. ReadKey assigns one field
 * per call from a numbered key read off a ProtoInput. Write emits the fields to a ProtoOutput
 * under the same numbers and leaves out scalar and string values that equal their defaults. When
 * adding a setting, give it one key number in both methods, a matching read and write call, and
 * the same default in the initializer, the DefaultValueAttribute and Write's comparison.
 */
namespace com.torvinex.wolf.config
{
	using System.ComponentModel;
	using raksha;
	using System.Linq;
	using JsonFx.Json;
	using UnityEngine;
	
	/// <summary>
	/// Each public field has its own key number in ReadKey and in Write. The private underscore
	/// fields are caches filled by the JsonIgnore properties and are neither read nor written by
	/// those two methods.
	/// </summary>
	public class Globals : RakshaItem
	{
		/// <summary>
		/// The five seeded amounts default to 0. ReadKey takes them from keys 1 to 5 with ReadIntZ,
		/// and Write emits each one only when it is non-zero.
		/// </summary>
		[DefaultValueAttribute(0)]
		public System.Int32 seededGold;

		[DefaultValueAttribute(0)]
		public System.Int32 seededPlatinum;

		[DefaultValueAttribute(0)]
		public System.Int32 seededPremium;

		[DefaultValueAttribute(0)]
		public System.Int32 seededHonour;

		[DefaultValueAttribute(0)]
		public System.Int32 seededStones;

		/// <summary>
		/// The network timing values share one default across the initializer, the attribute and
		/// the test in Write (10, 3000, 6000, 10000). A stream that omits keys 6 to 9 therefore
		/// leaves these initializer values in place when read onto a fresh object.
		/// </summary>
		[DefaultValueAttribute(10)]
		public System.Int32 networkBatchSize = 10;

		[DefaultValueAttribute(3000)]
		public System.Int32 networkFlushInterval = 3000;

		[DefaultValueAttribute(6000)]
		public System.Int32 networkPollInterval = 6000;

		[DefaultValueAttribute(10000)]
		public System.Int32 networkConnectInterval = 10000;

		/// <summary>
		/// Unsigned settings like this pair are read with ReadUint (keys 10 and 11) and written
		/// with the plain Write. The signed Int32 fields use the Z forms instead, so changing a
		/// field's signedness means changing both calls.
		/// </summary>
		[DefaultValueAttribute(3600)]
		public System.UInt32 stoneRechargeTimeSeconds = 3600U;

		[DefaultValueAttribute(3)]
		public System.UInt32 stonesCap = 3U;

		/// <summary>
		/// Only this id string is stored. The object it names is found later by the defaultTitan
		/// property. Empty means no reference: Write skips it, and the property returns null
		/// without querying GameConfig.
		/// </summary>
		[DefaultValueAttribute("")]
		public System.String defaultTitan_id = string.Empty;

		/// <summary>
		/// Cache behind defaultTitan. It is set by the first lookup that returns an object, and
		/// later reads return it without calling GetDb again.
		/// </summary>
		TitanTemplate _defaultTitan;

		[DefaultValueAttribute(12)]
		public System.UInt32 maxPlayerName = 12U;

		[DefaultValueAttribute(120)]
		public System.UInt32 maxAllianceComment = 120U;

		[DefaultValueAttribute(600)]
		public System.Int32 resumeRestartAfterSecs = 600;

		[DefaultValueAttribute(16)]
		public System.UInt32 maxAllianceName = 16U;

		/// <summary>
		/// Id list resolved by adviserTitans. Unlike the single ids, it is passed to Write under
		/// key 18 with no emptiness test.
		/// </summary>
		public System.String[] adviserTitans_id = new System.String[0];

		/// <summary>
		/// Cache behind adviserTitans. The getter fills it whatever the length of the id list,
		/// because it tests only whether the cache is null.
		/// </summary>
		TitanTemplate[] _adviserTitans;

		[DefaultValueAttribute("")]
		public System.String lordChannelRequirement_id = string.Empty;

		RequirementTemplate _lordChannelRequirement;

		public System.String[] lodLowModels = new System.String[0];

		[DefaultValueAttribute(0L)]
		public System.UInt32 minDiamondConfirmation;

		/// <summary>
		/// Write compares this exactly against 0.5f, so any other float, even one very close to
		/// 0.5, is written under key 23.
		/// </summary>
		[DefaultValueAttribute(0.5f)]
		public System.Single lodLowJpgScaling = 0.5f;

		public System.String[] chatBBCodeChannels = new System.String[0];

		/// <summary>
		/// Object arrays like this one start as empty arrays, not null. Write tests them only for
		/// null, so an empty array still reaches _output.Write, here under key 25.
		/// </summary>
		public ResBarVisibility[] resBarVisibility = new ResBarVisibility[0];

		[DefaultValueAttribute(500)]
		public System.Int32 minSendDelayAfterResponseMs = 500;

		[DefaultValueAttribute(30)]
		public System.UInt32 targetFrameRate = 30U;

		/// <summary>
		/// Int32 arrays are read with ReadIntsZ and written with WriteZ (keys 58 and 59). Write
		/// applies no emptiness test to them.
		/// </summary>
		public System.Int32[] passableUnityErrorCodes = new System.Int32[0];

		public System.Int32[] ignoredErrorCodes = new System.Int32[0];

		/// <summary>
		/// The five time-skip floats default to 0f. They travel under keys 60 to 64 and are written
		/// only when they are not exactly 0.0f.
		/// </summary>
		[DefaultValueAttribute(0f)]
		public System.Single timeSkipWeek;

		[DefaultValueAttribute(0f)]
		public System.Single timeSkipDay;

		[DefaultValueAttribute(0f)]
		public System.Single timeSkipHour;

		[DefaultValueAttribute(0f)]
		public System.Single timeSkipMin;

		[DefaultValueAttribute(0f)]
		public System.Single timeSkipFreeSecs;

		[DefaultValueAttribute(50)]
		public System.Int32 forceQuitAfterErrorCount = 50;

		/// <summary>
		/// These four cost terms default to 0f and are written under keys 70 to 73 only when
		/// non-zero. costToBuyAStone below defaults to 33f instead, so it is skipped only at
		/// exactly 33f.
		/// </summary>
		[DefaultValueAttribute(0f)]
		public System.Single costToBuyGoldBase;

		[DefaultValueAttribute(0f)]
		public System.Single costToBuyGoldCo;

		[DefaultValueAttribute(0f)]
		public System.Single costToBuyPlatinumBase;

		[DefaultValueAttribute(0f)]
		public System.Single costToBuyPlatinumCo;

		[DefaultValueAttribute(33f)]
		public System.Single costToBuyAStone = 33f;

		[DefaultValueAttribute("")]
		public System.String buildingStarted_id = string.Empty;

		/// <summary>
		/// Cache behind buildingStarted. The other private UnityAsset fields below play the same
		/// role for their own id fields.
		/// </summary>
		UnityAsset _buildingStarted;

		[DefaultValueAttribute("")]
		public System.String buildingFinished_id = string.Empty;

		UnityAsset _buildingFinished;

		[DefaultValueAttribute("")]
		public System.String buildingDestroyed_id = string.Empty;

		UnityAsset _buildingDestroyed;

		[DefaultValueAttribute("")]
		public System.String troopDamage_id = string.Empty;

		UnityAsset _troopDamage;

		[DefaultValueAttribute("")]
		public System.String buildingDamage_id = string.Empty;

		UnityAsset _buildingDamage;

		[DefaultValueAttribute("")]
		public System.String buildingDamageMaterial_id = string.Empty;

		UnityAsset _buildingDamageMaterial;

		/// <summary>
		/// Id list for buildingDamageTextures. It is written under key 82 even when empty.
		/// </summary>
		public System.String[] buildingDamageTextures_id = new System.String[0];

		UnityAsset[] _buildingDamageTextures;

		public BuildingBaseplate[] buildingBaseplates = new BuildingBaseplate[0];

		[DefaultValueAttribute("")]
		public System.String buildingMaterial_id = string.Empty;

		UnityAsset _buildingMaterial;

		/// <summary>
		/// Nested config objects like this one default to null and are written only when set.
		/// ReadKey builds them with ReadObject, under key 85 here and key 129 for
		/// troopDonationReqSkipPrice.
		/// </summary>
		[DefaultValueAttribute(null)]
		public Resource allianceCreateCost;

		[DefaultValueAttribute(0L)]
		public System.UInt32 allianceMaxMembers;

		[DefaultValueAttribute(0L)]
		public System.UInt32 membershipNotificationShortTTLMins;

		[DefaultValueAttribute(0L)]
		public System.UInt32 membershipNotificationLongTTLMins;

		[DefaultValueAttribute(30)]
		public System.UInt32 allianceProjectCompleteNotificationTTLMins = 30U;

		[DefaultValueAttribute("")]
		public System.String allianceCreatorRole_id = string.Empty;

		/// <summary>
		/// Cache behind allianceCreatorRole. It is filled through GetAllianceRoleConfigById, the
		/// same lookup that allianceDefaultRole uses for its own cache.
		/// </summary>
		AllianceRole _allianceCreatorRole;

		[DefaultValueAttribute("")]
		public System.String allianceDefaultRole_id = string.Empty;

		AllianceRole _allianceDefaultRole;

		[DefaultValueAttribute(30)]
		public System.UInt32 contestStageNotificationTTLMins = 30U;

		/// <summary>
		/// Default 10080. Write leaves the field out only at exactly 10080U and writes any other
		/// value under key 93.
		/// </summary>
		[DefaultValueAttribute(10080)]
		public System.UInt32 alliancecChatTTLMins = 10080U;

		[DefaultValueAttribute(600)]
		public System.Int32 dailyLeaderboardStartTimeOffsetMins = 600;

		[DefaultValueAttribute(10)]
		public System.UInt32 allianceWarMinMembers = 10U;

		[DefaultValueAttribute(30)]
		public System.UInt32 allianceInfoChangeNotificationTTLMins = 30U;

		[DefaultValueAttribute(10)]
		public System.Int32 initAdvisorTitanLevel = 10;

		[DefaultValueAttribute(30)]
		public System.Int32 playerOnlineThresholdSecs = 30;

		[DefaultValueAttribute(15)]
		public System.Int32 playerIdleThresholdMins = 15;

		[DefaultValueAttribute(14)]
		public System.Int32 playerLapsedThresholdDays = 14;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerName1 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerGroup1 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerName2 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerGroup2 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerName3 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerGroup3 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerName4 = string.Empty;

		[DefaultValueAttribute("")]
		public System.String abTestTrackerGroup4 = string.Empty;

		[DefaultValueAttribute(0L)]
		public System.UInt32 abTestTrackerTutorialGroup;

		[DefaultValueAttribute(0L)]
		public System.UInt32 eliteModeHonourThreshold;

		[DefaultValueAttribute(120)]
		public System.UInt32 gameCenterLoginTimeoutWithoutCintaSeconds = 120U;

		[DefaultValueAttribute(5)]
		public System.UInt32 gameCenterLoginTimeoutWithCintaSeconds = 5U;

		[DefaultValueAttribute(10)]
		public System.Int32 initialFreeBattleStoneTopups = 10;

		/// <summary>
		/// Read under key 114 with BaseAction.ReadAndCreate as the element creator.
		/// baseRebuildingActions at key 130 is read the same way.
		/// </summary>
		public BaseAction[] battleBtnNeedsUnwrapAction = new BaseAction[0];

		[DefaultValueAttribute(0L)]
		public System.UInt32 maxSimultaneousTroopUpgrades;

		/// <summary>
		/// Both bools default to false and are written only when true. A reader that meets neither
		/// key 116 nor key 117 therefore keeps them false.
		/// </summary>
		[DefaultValueAttribute(false)]
		public System.Boolean allowSimultaneousBlacksmithAndTroopUpgrades;

		[DefaultValueAttribute(false)]
		public System.Boolean troopUpgradeTimes;

		[DefaultValueAttribute(0)]
		public System.Int32 networkRetryCount;

		[DefaultValueAttribute(0)]
		public System.Int32 networkRetryWaitTime;

		/// <summary>
		/// This is the only string compared against a non-empty default. Write skips it only when
		/// it equals "default", so an empty string is still written under key 120.
		/// </summary>
		[DefaultValueAttribute("default")]
		public System.String iapBundleGroup = "default";

		public EnvironmentString[] feedbackEmail = new EnvironmentString[0];

		public System.Single[] memberLastActivityThresholdsMins = new System.Single[0];

		[DefaultValueAttribute("")]
		public System.String projectSelectedPrefab_id = string.Empty;

		UnityAsset _projectSelectedPrefab;

		public EnvironmentString[] feedbackSubject = new EnvironmentString[0];

		public EnvironmentString[] feedbackBody = new EnvironmentString[0];

		[DefaultValueAttribute("")]
		public System.String warOutpostSelectedPrefab_id = string.Empty;

		UnityAsset _warOutpostSelectedPrefab;

		public System.String[] preloadAssets_id = new System.String[0];

		/// <summary>
		/// Cache behind preloadAssets. It is resolved through GetUnityAssetsList like the other
		/// asset lists.
		/// </summary>
		UnityAsset[] _preloadAssets;

		[DefaultValueAttribute(0L)]
		public System.UInt32 troopDonationReqCooldownSeconds;

		[DefaultValueAttribute(null)]
		public Resource troopDonationReqSkipPrice;

		public BaseAction[] baseRebuildingActions = new BaseAction[0];

		public System.String[] lodBlurUnsupportedDevices = new System.String[0];

		public System.String[] lodUltraDevices = new System.String[0];

		[DefaultValueAttribute("")]
		public System.String troopDamagePool_id = string.Empty;

		/// <summary>
		/// Cache behind troopDamagePool. It is resolved with GetPoolById, as is the building damage
		/// pool cache below.
		/// </summary>
		AssetPoolConfig _troopDamagePool;

		[DefaultValueAttribute("")]
		public System.String buildingDamagePool_id = string.Empty;

		AssetPoolConfig _buildingDamagePool;

		/// <summary>
		/// The five comment and message length limits all default to 255U and use keys 135 to 139.
		/// Each one is written only when it differs from 255U.
		/// </summary>
		[DefaultValueAttribute(255)]
		public System.UInt32 maxChatMessageLength = 255U;

		[DefaultValueAttribute(255)]
		public System.UInt32 maxRequestMembershipCommentLength = 255U;

		[DefaultValueAttribute(255)]
		public System.UInt32 maxApproveMembershipCommentLength = 255U;

		[DefaultValueAttribute(255)]
		public System.UInt32 maxKickMemberCommentLength = 255U;

		[DefaultValueAttribute(255)]
		public System.UInt32 maxRequestTroopDonationCommentLength = 255U;

		[DefaultValueAttribute(0)]
		public System.Int32 rateGameCastleLevel;

		[DefaultValueAttribute(0)]
		public System.Int32 rateGameBattleCount;

		/// <summary>
		/// Default 2. Write skips this field at exactly 2U and otherwise writes it under key 142;
		/// minAllianceName follows the same rule under key 143.
		/// </summary>
		[DefaultValueAttribute(2)]
		public System.UInt32 minPlayerName = 2U;

		[DefaultValueAttribute(2)]
		public System.UInt32 minAllianceName = 2U;

		public EnvironmentString[] rateGameLink = new EnvironmentString[0];

		[DefaultValueAttribute(5)]
		public System.Int32 askPushNotificationAttackCount = 5;

		public EnvironmentString[] noahPassActionIds = new EnvironmentString[0];

		public System.String[] preloadBuildings_id = new System.String[0];

		BuildingTemplate[] _preloadBuildings;

		[DefaultValueAttribute(79200)]
		public System.Int32 dailyRewardPeriod = 79200;

		[DefaultValueAttribute(1000)]
		public System.Int32 allianceWarForfeitScore = 1000;

		[DefaultValueAttribute(10f)]
		public System.Single costToBuyGoldFactor = 10f;

		/// <summary>
		/// Write tests this field against its non-zero default of -1f, so a value of 0f is still
		/// written under key 151.
		/// </summary>
		[DefaultValueAttribute(-1f)]
		public System.Single costToBuyGoldModifier = -1f;

		[DefaultValueAttribute(10f)]
		public System.Single costToBuyPlatinumFactor = 10f;

		[DefaultValueAttribute(2f)]
		public System.Single costToBuyPlatinumModifier = 2f;

		public EnvironmentInt[] dailyRewardPeriods = new EnvironmentInt[0];

		public EnvironmentInt[] dailyCampaignPeriods = new EnvironmentInt[0];

		public System.String[] dailyCampaigns_id = new System.String[0];

		DailyCampaign[] _dailyCampaigns;

		public System.Single[] dailyCampaignDefaultWinDifficulty = new System.Single[0];

		[DefaultValueAttribute(0L)]
		public System.UInt32 dailyCampaignNodes;

		public System.String[] preTutorialBundles_id = new System.String[0];

		UnityAssetBundle[] _preTutorialBundles;

		public System.String[] postTutorialBundles_id = new System.String[0];

		UnityAssetBundle[] _postTutorialBundles;

		public EnvironmentString[] termsOfServiceLink = new EnvironmentString[0];

		/// <summary>
		/// Stored as enum values but carried as uints. ReadKey casts each uint through int to
		/// RewardSourceType, and Write casts each element back to uint.
		/// </summary>
		public RewardSourceType[] claimGoldInsteadOfStash = new RewardSourceType[0];

		[DefaultValueAttribute(null)]
		public GuardianModeConfig guardianMode;

		[DefaultValueAttribute(60)]
		public System.UInt32 maxMinutesForTimeLimitedBundleNotification = 60U;

		[DefaultValueAttribute(null)]
		public DeviceConfig deviceConfig;

		[DefaultValueAttribute(null)]
		public FriendConfig friendConfig;

		[DefaultValueAttribute("")]
		public System.String facebookPermissionString = string.Empty;

		[DefaultValueAttribute("")]
		public System.String facebookFriendQueryString = string.Empty;

		public EnvironmentLong[] tempProjectWarmUpTime = new EnvironmentLong[0];

		public EnvironmentLong[] tempProjectRampDownTime = new EnvironmentLong[0];

		[DefaultValueAttribute("")]
		public System.String statForResourceDrop_id = string.Empty;

		PlayerStat _statForResourceDrop;

		[DefaultValueAttribute(0f)]
		public System.Single materialMatchBonus;

		/// <summary>
		/// A single nested IntRange, read with ReadObject under key 176. Write emits it only when
		/// it is not null.
		/// </summary>
		[DefaultValueAttribute(null)]
		public IntRange spellLevelRange;

		public System.Int32[] pointsEventBuyMultiples = new System.Int32[0];

		public TimedThemeGameConfig[] themeGameConfig = new TimedThemeGameConfig[0];

		public System.String[] disabledSlashCommands = new System.String[0];

		[DefaultValueAttribute(0)]
		public System.Int32 titanBrowseCompactMinTitans;

		public AndroidPermission[] androidPermissions = new AndroidPermission[0];

		[DefaultValueAttribute(0)]
		public System.Int32 mithrilCap;

		[DefaultValueAttribute(0)]
		public System.Int32 mithrilClearBuyCost;

		public System.String[] mithrilBasePlateLayers_id = new System.String[0];

		UnityAsset[] _mithrilBasePlateLayers;

		[DefaultValueAttribute(0)]
		public System.Int32 battleResultDebugLengthLimit;

		public System.String[] latencyRPCNamesToReport = new System.String[0];

		/// <summary>
		/// Carried the same way as claimGoldInsteadOfStash, as uints cast to and from
		/// RewardSourceType, but under key 187.
		/// </summary>
		public RewardSourceType[] stashBattleStonesInsteadOfClaim = new RewardSourceType[0];

		/// <summary>
		/// All settings keep their initializer defaults until ReadKey assigns them. The caches stay
		/// null until a property is first read.
		/// </summary>
		public Globals()
		{
		}


		/// <summary>
		/// Hands root on to RakshaItem. The field initializers still supply every default, just as
		/// in the parameterless form.
		/// </summary>
		public Globals(RakshaRoot root)
			: base(root)
		{
		}

		/// <summary>
		/// Resolves defaultTitan_id through GameConfig on first use. If the id is empty, GetDb
		/// yields null, or GetTitanById returns null, nothing is cached. The property then returns
		/// null, and the next read tries again.
		/// </summary>
		[JsonIgnore]
		public TitanTemplate defaultTitan
		{
			get
			{
				// Both tests skip the lookup. A filled cache means the object is already known. An
				// empty id means there is nothing to look up, and the result stays null.
				if (_defaultTitan == null && !string.IsNullOrEmpty(defaultTitan_id))
				{
					// GetDb is inherited from RakshaItem. A null result here skips the lookup and
					// leaves the cache empty.
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_defaultTitan = _db.GetTitanById(defaultTitan_id);
					}
				}
				// Returns the cache, which stays null until a lookup has returned an object.
				return _defaultTitan;
			}
		}

		/// <summary>
		/// The array form of the lazy lookup tests only the cache. An empty adviserTitans_id list
		/// still triggers GetTitansList, and whatever that returns is cached. When GetDb yields
		/// null, the property returns null, not an empty array.
		/// </summary>
		[JsonIgnore]
		public TitanTemplate[] adviserTitans
		{
			get
			{
				if (_adviserTitans == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_adviserTitans = _db.GetTitansList(adviserTitans_id);
					}
				}
				return _adviserTitans;
			}
		}

		/// <summary>
		/// The same single-object pattern as defaultTitan, resolved with GetRequirementById.
		/// </summary>
		[JsonIgnore]
		public RequirementTemplate lordChannelRequirement
		{
			get
			{
				if (_lordChannelRequirement == null && !string.IsNullOrEmpty(lordChannelRequirement_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_lordChannelRequirement = _db.GetRequirementById(lordChannelRequirement_id);
					}
				}
				return _lordChannelRequirement;
			}
		}

		/// <summary>
		/// Resolved with GetUnityAssetById. The single-asset properties that follow take the same
		/// steps, each with its own id and its own cache.
		/// </summary>
		[JsonIgnore]
		public UnityAsset buildingStarted
		{
			get
			{
				if (_buildingStarted == null && !string.IsNullOrEmpty(buildingStarted_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingStarted = _db.GetUnityAssetById(buildingStarted_id);
					}
				}
				return _buildingStarted;
			}
		}

		[JsonIgnore]
		public UnityAsset buildingFinished
		{
			get
			{
				if (_buildingFinished == null && !string.IsNullOrEmpty(buildingFinished_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingFinished = _db.GetUnityAssetById(buildingFinished_id);
					}
				}
				return _buildingFinished;
			}
		}

		/// <summary>
		/// An empty buildingDestroyed_id makes this return null on every read, with no GameConfig
		/// access.
		/// </summary>
		[JsonIgnore]
		public UnityAsset buildingDestroyed
		{
			get
			{
				if (_buildingDestroyed == null && !string.IsNullOrEmpty(buildingDestroyed_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingDestroyed = _db.GetUnityAssetById(buildingDestroyed_id);
					}
				}
				return _buildingDestroyed;
			}
		}

		[JsonIgnore]
		public UnityAsset troopDamage
		{
			get
			{
				if (_troopDamage == null && !string.IsNullOrEmpty(troopDamage_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_troopDamage = _db.GetUnityAssetById(troopDamage_id);
					}
				}
				return _troopDamage;
			}
		}

		[JsonIgnore]
		public UnityAsset buildingDamage
		{
			get
			{
				if (_buildingDamage == null && !string.IsNullOrEmpty(buildingDamage_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingDamage = _db.GetUnityAssetById(buildingDamage_id);
					}
				}
				return _buildingDamage;
			}
		}

		[JsonIgnore]
		public UnityAsset buildingDamageMaterial
		{
			get
			{
				if (_buildingDamageMaterial == null && !string.IsNullOrEmpty(buildingDamageMaterial_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingDamageMaterial = _db.GetUnityAssetById(buildingDamageMaterial_id);
					}
				}
				return _buildingDamageMaterial;
			}
		}

		/// <summary>
		/// Like the other list properties, this one caches the array from GetUnityAssetsList on the
		/// first read for which GetDb returns a GameConfig, even if buildingDamageTextures_id is
		/// empty.
		/// </summary>
		[JsonIgnore]
		public UnityAsset[] buildingDamageTextures
		{
			get
			{
				if (_buildingDamageTextures == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingDamageTextures = _db.GetUnityAssetsList(buildingDamageTextures_id);
					}
				}
				return _buildingDamageTextures;
			}
		}

		[JsonIgnore]
		public UnityAsset buildingMaterial
		{
			get
			{
				if (_buildingMaterial == null && !string.IsNullOrEmpty(buildingMaterial_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingMaterial = _db.GetUnityAssetById(buildingMaterial_id);
					}
				}
				return _buildingMaterial;
			}
		}

		/// <summary>
		/// Resolved with GetAllianceRoleConfigById. Its cache is separate from
		/// allianceDefaultRole's, so two ids naming the same role cause two lookups.
		/// </summary>
		[JsonIgnore]
		public AllianceRole allianceCreatorRole
		{
			get
			{
				if (_allianceCreatorRole == null && !string.IsNullOrEmpty(allianceCreatorRole_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_allianceCreatorRole = _db.GetAllianceRoleConfigById(allianceCreatorRole_id);
					}
				}
				return _allianceCreatorRole;
			}
		}

		[JsonIgnore]
		public AllianceRole allianceDefaultRole
		{
			get
			{
				if (_allianceDefaultRole == null && !string.IsNullOrEmpty(allianceDefaultRole_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_allianceDefaultRole = _db.GetAllianceRoleConfigById(allianceDefaultRole_id);
					}
				}
				return _allianceDefaultRole;
			}
		}

		[JsonIgnore]
		public UnityAsset projectSelectedPrefab
		{
			get
			{
				if (_projectSelectedPrefab == null && !string.IsNullOrEmpty(projectSelectedPrefab_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_projectSelectedPrefab = _db.GetUnityAssetById(projectSelectedPrefab_id);
					}
				}
				return _projectSelectedPrefab;
			}
		}

		[JsonIgnore]
		public UnityAsset warOutpostSelectedPrefab
		{
			get
			{
				if (_warOutpostSelectedPrefab == null && !string.IsNullOrEmpty(warOutpostSelectedPrefab_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_warOutpostSelectedPrefab = _db.GetUnityAssetById(warOutpostSelectedPrefab_id);
					}
				}
				return _warOutpostSelectedPrefab;
			}
		}

		/// <summary>
		/// A list lookup over preloadAssets_id through GetUnityAssetsList. Once filled, the cached
		/// array is returned as is.
		/// </summary>
		[JsonIgnore]
		public UnityAsset[] preloadAssets
		{
			get
			{
				if (_preloadAssets == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_preloadAssets = _db.GetUnityAssetsList(preloadAssets_id);
					}
				}
				return _preloadAssets;
			}
		}

		/// <summary>
		/// Resolved with GetPoolById. buildingDamagePool below uses the same lookup with its own id
		/// and cache.
		/// </summary>
		[JsonIgnore]
		public AssetPoolConfig troopDamagePool
		{
			get
			{
				if (_troopDamagePool == null && !string.IsNullOrEmpty(troopDamagePool_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_troopDamagePool = _db.GetPoolById(troopDamagePool_id);
					}
				}
				return _troopDamagePool;
			}
		}

		[JsonIgnore]
		public AssetPoolConfig buildingDamagePool
		{
			get
			{
				if (_buildingDamagePool == null && !string.IsNullOrEmpty(buildingDamagePool_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_buildingDamagePool = _db.GetPoolById(buildingDamagePool_id);
					}
				}
				return _buildingDamagePool;
			}
		}

		/// <summary>
		/// Resolves preloadBuildings_id through GetBuildingsList. As with the other lists, a null
		/// GetDb result leaves the cache null for the next read to retry.
		/// </summary>
		[JsonIgnore]
		public BuildingTemplate[] preloadBuildings
		{
			get
			{
				if (_preloadBuildings == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_preloadBuildings = _db.GetBuildingsList(preloadBuildings_id);
					}
				}
				return _preloadBuildings;
			}
		}

		/// <summary>
		/// Resolved with GetDailyCampaignsList. The cache is filled once and is not rebuilt by
		/// later reads.
		/// </summary>
		[JsonIgnore]
		public DailyCampaign[] dailyCampaigns
		{
			get
			{
				if (_dailyCampaigns == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_dailyCampaigns = _db.GetDailyCampaignsList(dailyCampaigns_id);
					}
				}
				return _dailyCampaigns;
			}
		}

		/// <summary>
		/// Resolved with GetUnityAssetBundlesList. postTutorialBundles below follows the same steps
		/// for its own ids.
		/// </summary>
		[JsonIgnore]
		public UnityAssetBundle[] preTutorialBundles
		{
			get
			{
				if (_preTutorialBundles == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_preTutorialBundles = _db.GetUnityAssetBundlesList(preTutorialBundles_id);
					}
				}
				return _preTutorialBundles;
			}
		}

		[JsonIgnore]
		public UnityAssetBundle[] postTutorialBundles
		{
			get
			{
				if (_postTutorialBundles == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_postTutorialBundles = _db.GetUnityAssetBundlesList(postTutorialBundles_id);
					}
				}
				return _postTutorialBundles;
			}
		}

		/// <summary>
		/// Resolved with GetPlayerStatById, using the same null and empty-id rules as defaultTitan.
		/// </summary>
		[JsonIgnore]
		public PlayerStat statForResourceDrop
		{
			get
			{
				if (_statForResourceDrop == null && !string.IsNullOrEmpty(statForResourceDrop_id))
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_statForResourceDrop = _db.GetPlayerStatById(statForResourceDrop_id);
					}
				}
				return _statForResourceDrop;
			}
		}

		/// <summary>
		/// The last list property. It resolves mithrilBasePlateLayers_id through GetUnityAssetsList
		/// and caches the result.
		/// </summary>
		[JsonIgnore]
		public UnityAsset[] mithrilBasePlateLayers
		{
			get
			{
				if (_mithrilBasePlateLayers == null)
				{
					var _db = GetDb<GameConfig>();
					if (_db != null)
					{
						_mithrilBasePlateLayers = _db.GetUnityAssetsList(mithrilBasePlateLayers_id);
					}
				}
				return _mithrilBasePlateLayers;
			}
		}

		/// <summary>
		/// Assigns the one field that matches _key from _input, then returns. No case depends on
		/// another, so keys can arrive in any order, and a repeated key replaces the earlier value.
		/// Each case's reader must match the call Write uses for the same key: ReadIntZ with WriteZ
		/// for Int32, ReadUint with Write for UInt32, and ReadString, ReadStrings, ReadFloat,
		/// ReadFloats, ReadBool, ReadObject or ReadObjects for the rest.
		/// </summary>
		protected override void ReadKey(System.Int32 _key, ProtoInput _input)
		{
			// Numbers with no case go to default. These include 13, 21, 28 to 57, 66 to 69, 76,
			// 162, 163, 180 and any number above 187.
			switch (_key)
			{
				case 1:
				{
					seededGold = _input.ReadIntZ();
					return;
				}
				case 2:
				{
					seededPlatinum = _input.ReadIntZ();
					return;
				}
				case 3:
				{
					seededPremium = _input.ReadIntZ();
					return;
				}
				case 4:
				{
					seededHonour = _input.ReadIntZ();
					return;
				}
				case 5:
				{
					seededStones = _input.ReadIntZ();
					return;
				}
				case 6:
				{
					networkBatchSize = _input.ReadIntZ();
					return;
				}
				case 7:
				{
					networkFlushInterval = _input.ReadIntZ();
					return;
				}
				case 8:
				{
					networkPollInterval = _input.ReadIntZ();
					return;
				}
				case 9:
				{
					networkConnectInterval = _input.ReadIntZ();
					return;
				}
				case 10:
				{
					stoneRechargeTimeSeconds = _input.ReadUint();
					return;
				}
				case 11:
				{
					stonesCap = _input.ReadUint();
					return;
				}
				case 12:
				{
					// Only the id changes here. The defaultTitan cache is a separate field that
					// this case does not touch.
					defaultTitan_id = _input.ReadString();
					return;
				}
				case 14:
				{
					maxPlayerName = _input.ReadUint();
					return;
				}
				case 15:
				{
					maxAllianceComment = _input.ReadUint();
					return;
				}
				case 16:
				{
					resumeRestartAfterSecs = _input.ReadIntZ();
					return;
				}
				case 17:
				{
					maxAllianceName = _input.ReadUint();
					return;
				}
				case 18:
				{
					// ReadStrings replaces the whole array, so a stream carrying key 18 overwrites
					// the empty initializer.
					adviserTitans_id = _input.ReadStrings();
					return;
				}
				case 19:
				{
					lordChannelRequirement_id = _input.ReadString();
					return;
				}
				case 20:
				{
					lodLowModels = _input.ReadStrings();
					return;
				}
				case 22:
				{
					minDiamondConfirmation = _input.ReadUint();
					return;
				}
				case 23:
				{
					lodLowJpgScaling = _input.ReadFloat();
					return;
				}
				case 24:
				{
					chatBBCodeChannels = _input.ReadStrings();
					return;
				}
				case 25:
				{
					// The cast goes through object, so the array returned by ReadObjects must
					// really be a ResBarVisibility[]. If it is not, the cast throws
					// InvalidCastException at run time.
					resBarVisibility = (ResBarVisibility[])(System.Object)_input.ReadObjects(typeof(ResBarVisibility));
					return;
				}
				case 26:
				{
					minSendDelayAfterResponseMs = _input.ReadIntZ();
					return;
				}
				case 27:
				{
					targetFrameRate = _input.ReadUint();
					return;
				}
				case 58:
				{
					passableUnityErrorCodes = _input.ReadIntsZ();
					return;
				}
				case 59:
				{
					ignoredErrorCodes = _input.ReadIntsZ();
					return;
				}
				case 60:
				{
					timeSkipWeek = _input.ReadFloat();
					return;
				}
				case 61:
				{
					timeSkipDay = _input.ReadFloat();
					return;
				}
				case 62:
				{
					timeSkipHour = _input.ReadFloat();
					return;
				}
				case 63:
				{
					timeSkipMin = _input.ReadFloat();
					return;
				}
				case 64:
				{
					timeSkipFreeSecs = _input.ReadFloat();
					return;
				}
				case 65:
				{
					forceQuitAfterErrorCount = _input.ReadIntZ();
					return;
				}
				case 70:
				{
					costToBuyGoldBase = _input.ReadFloat();
					return;
				}
				case 71:
				{
					costToBuyGoldCo = _input.ReadFloat();
					return;
				}
				case 72:
				{
					costToBuyPlatinumBase = _input.ReadFloat();
					return;
				}
				case 73:
				{
					costToBuyPlatinumCo = _input.ReadFloat();
					return;
				}
				case 74:
				{
					costToBuyAStone = _input.ReadFloat();
					return;
				}
				case 75:
				{
					buildingStarted_id = _input.ReadString();
					return;
				}
				case 77:
				{
					buildingFinished_id = _input.ReadString();
					return;
				}
				case 78:
				{
					buildingDestroyed_id = _input.ReadString();
					return;
				}
				case 79:
				{
					troopDamage_id = _input.ReadString();
					return;
				}
				case 80:
				{
					buildingDamage_id = _input.ReadString();
					return;
				}
				case 81:
				{
					buildingDamageMaterial_id = _input.ReadString();
					return;
				}
				case 82:
				{
					buildingDamageTextures_id = _input.ReadStrings();
					return;
				}
				case 83:
				{
					buildingBaseplates = (BuildingBaseplate[])(System.Object)_input.ReadObjects(typeof(BuildingBaseplate));
					return;
				}
				case 84:
				{
					buildingMaterial_id = _input.ReadString();
					return;
				}
				case 85:
				{
					// A single nested object is read with ReadObject. The cast through object
					// follows the same rule as the array casts.
					allianceCreateCost = (Resource)(System.Object)_input.ReadObject(typeof(Resource));
					return;
				}
				case 86:
				{
					allianceMaxMembers = _input.ReadUint();
					return;
				}
				case 87:
				{
					membershipNotificationShortTTLMins = _input.ReadUint();
					return;
				}
				case 88:
				{
					membershipNotificationLongTTLMins = _input.ReadUint();
					return;
				}
				case 89:
				{
					allianceProjectCompleteNotificationTTLMins = _input.ReadUint();
					return;
				}
				case 90:
				{
					allianceCreatorRole_id = _input.ReadString();
					return;
				}
				case 91:
				{
					allianceDefaultRole_id = _input.ReadString();
					return;
				}
				case 92:
				{
					contestStageNotificationTTLMins = _input.ReadUint();
					return;
				}
				case 93:
				{
					alliancecChatTTLMins = _input.ReadUint();
					return;
				}
				case 94:
				{
					dailyLeaderboardStartTimeOffsetMins = _input.ReadIntZ();
					return;
				}
				case 95:
				{
					allianceWarMinMembers = _input.ReadUint();
					return;
				}
				case 96:
				{
					allianceInfoChangeNotificationTTLMins = _input.ReadUint();
					return;
				}
				case 97:
				{
					initAdvisorTitanLevel = _input.ReadIntZ();
					return;
				}
				case 98:
				{
					playerOnlineThresholdSecs = _input.ReadIntZ();
					return;
				}
				case 99:
				{
					playerIdleThresholdMins = _input.ReadIntZ();
					return;
				}
				case 100:
				{
					playerLapsedThresholdDays = _input.ReadIntZ();
					return;
				}
				case 101:
				{
					abTestTrackerName1 = _input.ReadString();
					return;
				}
				case 102:
				{
					abTestTrackerGroup1 = _input.ReadString();
					return;
				}
				case 103:
				{
					abTestTrackerName2 = _input.ReadString();
					return;
				}
				case 104:
				{
					abTestTrackerGroup2 = _input.ReadString();
					return;
				}
				case 105:
				{
					abTestTrackerName3 = _input.ReadString();
					return;
				}
				case 106:
				{
					abTestTrackerGroup3 = _input.ReadString();
					return;
				}
				case 107:
				{
					abTestTrackerName4 = _input.ReadString();
					return;
				}
				case 108:
				{
					abTestTrackerGroup4 = _input.ReadString();
					return;
				}
				case 109:
				{
					abTestTrackerTutorialGroup = _input.ReadUint();
					return;
				}
				case 110:
				{
					eliteModeHonourThreshold = _input.ReadUint();
					return;
				}
				case 111:
				{
					gameCenterLoginTimeoutWithoutCintaSeconds = _input.ReadUint();
					return;
				}
				case 112:
				{
					gameCenterLoginTimeoutWithCintaSeconds = _input.ReadUint();
					return;
				}
				case 113:
				{
					initialFreeBattleStoneTopups = _input.ReadIntZ();
					return;
				}
				case 114:
				{
					// Passes BaseAction.ReadAndCreate, so each element is built by that callback
					// rather than from the type alone.
					battleBtnNeedsUnwrapAction = (BaseAction[])(System.Object)_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate);
					return;
				}
				case 115:
				{
					maxSimultaneousTroopUpgrades = _input.ReadUint();
					return;
				}
				case 116:
				{
					allowSimultaneousBlacksmithAndTroopUpgrades = _input.ReadBool();
					return;
				}
				case 117:
				{
					troopUpgradeTimes = _input.ReadBool();
					return;
				}
				case 118:
				{
					networkRetryCount = _input.ReadIntZ();
					return;
				}
				case 119:
				{
					networkRetryWaitTime = _input.ReadIntZ();
					return;
				}
				case 120:
				{
					iapBundleGroup = _input.ReadString();
					return;
				}
				case 121:
				{
					feedbackEmail = (EnvironmentString[])(System.Object)_input.ReadObjects(typeof(EnvironmentString));
					return;
				}
				case 122:
				{
					// Float arrays come in whole through ReadFloats and are written back under key
					// 122 without any test.
					memberLastActivityThresholdsMins = _input.ReadFloats();
					return;
				}
				case 123:
				{
					projectSelectedPrefab_id = _input.ReadString();
					return;
				}
				case 124:
				{
					feedbackSubject = (EnvironmentString[])(System.Object)_input.ReadObjects(typeof(EnvironmentString));
					return;
				}
				case 125:
				{
					feedbackBody = (EnvironmentString[])(System.Object)_input.ReadObjects(typeof(EnvironmentString));
					return;
				}
				case 126:
				{
					warOutpostSelectedPrefab_id = _input.ReadString();
					return;
				}
				case 127:
				{
					preloadAssets_id = _input.ReadStrings();
					return;
				}
				case 128:
				{
					troopDonationReqCooldownSeconds = _input.ReadUint();
					return;
				}
				case 129:
				{
					troopDonationReqSkipPrice = (Resource)(System.Object)_input.ReadObject(typeof(Resource));
					return;
				}
				case 130:
				{
					baseRebuildingActions = (BaseAction[])(System.Object)_input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate);
					return;
				}
				case 131:
				{
					lodBlurUnsupportedDevices = _input.ReadStrings();
					return;
				}
				case 132:
				{
					lodUltraDevices = _input.ReadStrings();
					return;
				}
				case 133:
				{
					troopDamagePool_id = _input.ReadString();
					return;
				}
				case 134:
				{
					buildingDamagePool_id = _input.ReadString();
					return;
				}
				case 135:
				{
					maxChatMessageLength = _input.ReadUint();
					return;
				}
				case 136:
				{
					maxRequestMembershipCommentLength = _input.ReadUint();
					return;
				}
				case 137:
				{
					maxApproveMembershipCommentLength = _input.ReadUint();
					return;
				}
				case 138:
				{
					maxKickMemberCommentLength = _input.ReadUint();
					return;
				}
				case 139:
				{
					maxRequestTroopDonationCommentLength = _input.ReadUint();
					return;
				}
				case 140:
				{
					rateGameCastleLevel = _input.ReadIntZ();
					return;
				}
				case 141:
				{
					rateGameBattleCount = _input.ReadIntZ();
					return;
				}
				case 142:
				{
					minPlayerName = _input.ReadUint();
					return;
				}
				case 143:
				{
					minAllianceName = _input.ReadUint();
					return;
				}
				case 144:
				{
					rateGameLink = (EnvironmentString[])(System.Object)_input.ReadObjects(typeof(EnvironmentString));
					return;
				}
				case 145:
				{
					askPushNotificationAttackCount = _input.ReadIntZ();
					return;
				}
				case 146:
				{
					noahPassActionIds = (EnvironmentString[])(System.Object)_input.ReadObjects(typeof(EnvironmentString));
					return;
				}
				case 147:
				{
					preloadBuildings_id = _input.ReadStrings();
					return;
				}
				case 148:
				{
					dailyRewardPeriod = _input.ReadIntZ();
					return;
				}
				case 149:
				{
					allianceWarForfeitScore = _input.ReadIntZ();
					return;
				}
				case 150:
				{
					costToBuyGoldFactor = _input.ReadFloat();
					return;
				}
				case 151:
				{
					costToBuyGoldModifier = _input.ReadFloat();
					return;
				}
				case 152:
				{
					costToBuyPlatinumFactor = _input.ReadFloat();
					return;
				}
				case 153:
				{
					costToBuyPlatinumModifier = _input.ReadFloat();
					return;
				}
				case 154:
				{
					dailyRewardPeriods = (EnvironmentInt[])(System.Object)_input.ReadObjects(typeof(EnvironmentInt));
					return;
				}
				case 155:
				{
					dailyCampaignPeriods = (EnvironmentInt[])(System.Object)_input.ReadObjects(typeof(EnvironmentInt));
					return;
				}
				case 156:
				{
					dailyCampaigns_id = _input.ReadStrings();
					return;
				}
				case 157:
				{
					dailyCampaignDefaultWinDifficulty = _input.ReadFloats();
					return;
				}
				case 158:
				{
					dailyCampaignNodes = _input.ReadUint();
					return;
				}
				case 159:
				{
					preTutorialBundles_id = _input.ReadStrings();
					return;
				}
				case 160:
				{
					postTutorialBundles_id = _input.ReadStrings();
					return;
				}
				case 161:
				{
					termsOfServiceLink = (EnvironmentString[])(System.Object)_input.ReadObjects(typeof(EnvironmentString));
					return;
				}
				case 164:
				{
					guardianMode = (GuardianModeConfig)(System.Object)_input.ReadObject(typeof(GuardianModeConfig));
					return;
				}
				case 165:
				{
					// Reads every value for key 165 in one call and sizes the enum array to match.
					// In an unchecked context, the (int) cast turns a uint above Int32.MaxValue
					// into a negative number: 4294967295 becomes -1 before the cast to
					// RewardSourceType.
					System.UInt32[] values = _input.ReadUints();
					claimGoldInsteadOfStash = new RewardSourceType[values.Length];
					// The loop runs from the last index down to 0. The result still matches values
					// index for index, so with values {2, 5} the array becomes
					// {(RewardSourceType)2, (RewardSourceType)5}.
					for (int _ix = claimGoldInsteadOfStash.Length - 1; _ix >= 0; _ix--)
					{
						claimGoldInsteadOfStash[_ix] = (RewardSourceType)(int)values[_ix];
					}
					return;
				}
				case 166:
				{
					deviceConfig = (DeviceConfig)(System.Object)_input.ReadObject(typeof(DeviceConfig));
					return;
				}
				case 167:
				{
					friendConfig = (FriendConfig)(System.Object)_input.ReadObject(typeof(FriendConfig));
					return;
				}
				case 168:
				{
					maxMinutesForTimeLimitedBundleNotification = _input.ReadUint();
					return;
				}
				case 169:
				{
					facebookPermissionString = _input.ReadString();
					return;
				}
				case 170:
				{
					facebookFriendQueryString = _input.ReadString();
					return;
				}
				case 171:
				{
					tempProjectWarmUpTime = (EnvironmentLong[])(System.Object)_input.ReadObjects(typeof(EnvironmentLong));
					return;
				}
				case 172:
				{
					tempProjectRampDownTime = (EnvironmentLong[])(System.Object)_input.ReadObjects(typeof(EnvironmentLong));
					return;
				}
				case 173:
				{
					statForResourceDrop_id = _input.ReadString();
					return;
				}
				case 174:
				{
					pointsEventBuyMultiples = _input.ReadIntsZ();
					return;
				}
				case 175:
				{
					materialMatchBonus = _input.ReadFloat();
					return;
				}
				case 176:
				{
					spellLevelRange = (IntRange)(System.Object)_input.ReadObject(typeof(IntRange));
					return;
				}
				case 177:
				{
					themeGameConfig = (TimedThemeGameConfig[])(System.Object)_input.ReadObjects(typeof(TimedThemeGameConfig));
					return;
				}
				case 178:
				{
					disabledSlashCommands = _input.ReadStrings();
					return;
				}
				case 179:
				{
					titanBrowseCompactMinTitans = _input.ReadIntZ();
					return;
				}
				case 181:
				{
					androidPermissions = (AndroidPermission[])(System.Object)_input.ReadObjects(typeof(AndroidPermission));
					return;
				}
				case 182:
				{
					mithrilCap = _input.ReadIntZ();
					return;
				}
				case 183:
				{
					mithrilClearBuyCost = _input.ReadIntZ();
					return;
				}
				case 184:
				{
					mithrilBasePlateLayers_id = _input.ReadStrings();
					return;
				}
				case 185:
				{
					battleResultDebugLengthLimit = _input.ReadIntZ();
					return;
				}
				case 186:
				{
					latencyRPCNamesToReport = _input.ReadStrings();
					return;
				}
				case 187:
				{
					// The same uint-to-enum conversion as key 165, applied to
					// stashBattleStonesInsteadOfClaim.
					System.UInt32[] values = _input.ReadUints();
					stashBattleStonesInsteadOfClaim = new RewardSourceType[values.Length];
					for (int _ix = stashBattleStonesInsteadOfClaim.Length - 1; _ix >= 0; _ix--)
					{
						stashBattleStonesInsteadOfClaim[_ix] = (RewardSourceType)(int)values[_ix];
					}
					return;
				}
				// An unknown key goes to Skip instead of being read into a field, so no setting
				// changes.
				default:
				{
					_input.Skip();
					return;
				}
			}
		}

		/// <summary>
		/// Emits each setting under its key, mostly only when it differs from its default. Read
		/// back onto a fresh object, an omitted key leaves the initializer in place. The default
		/// tested here must equal the field initializer. For example, if stonesCap's initializer
		/// became 4U while the test below still said 3U, a value of 3 would be dropped on write and
		/// come back as 4.
		/// </summary>
		public override void Write(ProtoOutput _output)
		{
			// Int32 fields go through WriteZ, matching ReadIntZ in ReadKey. seededGold = 0 is
			// skipped, and seededGold = -5 is written under key 1.
			if (seededGold != 0)
			{
				_output.WriteZ(1U, seededGold);
			}
			if (seededPlatinum != 0)
			{
				_output.WriteZ(2U, seededPlatinum);
			}
			if (seededPremium != 0)
			{
				_output.WriteZ(3U, seededPremium);
			}
			if (seededHonour != 0)
			{
				_output.WriteZ(4U, seededHonour);
			}
			if (seededStones != 0)
			{
				_output.WriteZ(5U, seededStones);
			}
			if (networkBatchSize != 10)
			{
				_output.WriteZ(6U, networkBatchSize);
			}
			if (networkFlushInterval != 3000)
			{
				_output.WriteZ(7U, networkFlushInterval);
			}
			if (networkPollInterval != 6000)
			{
				_output.WriteZ(8U, networkPollInterval);
			}
			if (networkConnectInterval != 10000)
			{
				_output.WriteZ(9U, networkConnectInterval);
			}
			// UInt32 fields use the plain Write. At 3600U this field matches its default and is
			// left out; at 3601U it is written under key 10.
			if (stoneRechargeTimeSeconds != 3600U)
			{
				_output.Write(10U, stoneRechargeTimeSeconds);
			}
			if (stonesCap != 3U)
			{
				_output.Write(11U, stonesCap);
			}
			// Strings are left out when null or empty. A reader therefore cannot tell an id
			// cleared to empty from one never set: on a fresh object both come back as
			// string.Empty.
			if (!string.IsNullOrEmpty(defaultTitan_id))
			{
				_output.Write(12U, defaultTitan_id);
			}
			if (maxPlayerName != 12U)
			{
				_output.Write(14U, maxPlayerName);
			}
			if (maxAllianceComment != 120U)
			{
				_output.Write(15U, maxAllianceComment);
			}
			if (resumeRestartAfterSecs != 600)
			{
				_output.WriteZ(16U, resumeRestartAfterSecs);
			}
			if (maxAllianceName != 16U)
			{
				_output.Write(17U, maxAllianceName);
			}
			// String arrays have no test and are passed to Write even when they hold no elements.
			// How an empty array is encoded is left to ProtoOutput.
			_output.Write(18U, adviserTitans_id);
			if (!string.IsNullOrEmpty(lordChannelRequirement_id))
			{
				_output.Write(19U, lordChannelRequirement_id);
			}
			_output.Write(20U, lodLowModels);
			if (minDiamondConfirmation != 0L)
			{
				_output.Write(22U, minDiamondConfirmation);
			}
			// An exact float comparison, matching the one described at the field: only exactly
			// 0.5f is omitted.
			if (lodLowJpgScaling != 0.5f)
			{
				_output.Write(23U, lodLowJpgScaling);
			}
			_output.Write(24U, chatBBCodeChannels);
			// Object arrays are tested only for null. The empty initializer array is therefore
			// handed to Write as well.
			if (resBarVisibility != null)
			{
				_output.Write(25U, resBarVisibility);
			}
			if (minSendDelayAfterResponseMs != 500)
			{
				_output.WriteZ(26U, minSendDelayAfterResponseMs);
			}
			if (targetFrameRate != 30U)
			{
				_output.Write(27U, targetFrameRate);
			}
			// Int32 arrays go through WriteZ with no test, matching ReadIntsZ in keys 58 and 59.
			_output.WriteZ(58U, passableUnityErrorCodes);
			_output.WriteZ(59U, ignoredErrorCodes);
			if (timeSkipWeek != 0.0f)
			{
				_output.Write(60U, timeSkipWeek);
			}
			if (timeSkipDay != 0.0f)
			{
				_output.Write(61U, timeSkipDay);
			}
			if (timeSkipHour != 0.0f)
			{
				_output.Write(62U, timeSkipHour);
			}
			if (timeSkipMin != 0.0f)
			{
				_output.Write(63U, timeSkipMin);
			}
			if (timeSkipFreeSecs != 0.0f)
			{
				_output.Write(64U, timeSkipFreeSecs);
			}
			if (forceQuitAfterErrorCount != 50)
			{
				_output.WriteZ(65U, forceQuitAfterErrorCount);
			}
			if (costToBuyGoldBase != 0.0f)
			{
				_output.Write(70U, costToBuyGoldBase);
			}
			if (costToBuyGoldCo != 0.0f)
			{
				_output.Write(71U, costToBuyGoldCo);
			}
			if (costToBuyPlatinumBase != 0.0f)
			{
				_output.Write(72U, costToBuyPlatinumBase);
			}
			if (costToBuyPlatinumCo != 0.0f)
			{
				_output.Write(73U, costToBuyPlatinumCo);
			}
			if (costToBuyAStone != 33f)
			{
				_output.Write(74U, costToBuyAStone);
			}
			if (!string.IsNullOrEmpty(buildingStarted_id))
			{
				_output.Write(75U, buildingStarted_id);
			}
			if (!string.IsNullOrEmpty(buildingFinished_id))
			{
				_output.Write(77U, buildingFinished_id);
			}
			if (!string.IsNullOrEmpty(buildingDestroyed_id))
			{
				_output.Write(78U, buildingDestroyed_id);
			}
			if (!string.IsNullOrEmpty(troopDamage_id))
			{
				_output.Write(79U, troopDamage_id);
			}
			if (!string.IsNullOrEmpty(buildingDamage_id))
			{
				_output.Write(80U, buildingDamage_id);
			}
			if (!string.IsNullOrEmpty(buildingDamageMaterial_id))
			{
				_output.Write(81U, buildingDamageMaterial_id);
			}
			_output.Write(82U, buildingDamageTextures_id);
			if (buildingBaseplates != null)
			{
				_output.Write(83U, buildingBaseplates);
			}
			if (!string.IsNullOrEmpty(buildingMaterial_id))
			{
				_output.Write(84U, buildingMaterial_id);
			}
			if (allianceCreateCost != null)
			{
				_output.Write(85U, allianceCreateCost);
			}
			if (allianceMaxMembers != 0L)
			{
				_output.Write(86U, allianceMaxMembers);
			}
			if (membershipNotificationShortTTLMins != 0L)
			{
				_output.Write(87U, membershipNotificationShortTTLMins);
			}
			if (membershipNotificationLongTTLMins != 0L)
			{
				_output.Write(88U, membershipNotificationLongTTLMins);
			}
			if (allianceProjectCompleteNotificationTTLMins != 30U)
			{
				_output.Write(89U, allianceProjectCompleteNotificationTTLMins);
			}
			if (!string.IsNullOrEmpty(allianceCreatorRole_id))
			{
				_output.Write(90U, allianceCreatorRole_id);
			}
			if (!string.IsNullOrEmpty(allianceDefaultRole_id))
			{
				_output.Write(91U, allianceDefaultRole_id);
			}
			if (contestStageNotificationTTLMins != 30U)
			{
				_output.Write(92U, contestStageNotificationTTLMins);
			}
			if (alliancecChatTTLMins != 10080U)
			{
				// The odd field name is used as it stands. The value is omitted only at exactly
				// 10080U.
				_output.Write(93U, alliancecChatTTLMins);
			}
			if (dailyLeaderboardStartTimeOffsetMins != 600)
			{
				_output.WriteZ(94U, dailyLeaderboardStartTimeOffsetMins);
			}
			if (allianceWarMinMembers != 10U)
			{
				_output.Write(95U, allianceWarMinMembers);
			}
			if (allianceInfoChangeNotificationTTLMins != 30U)
			{
				_output.Write(96U, allianceInfoChangeNotificationTTLMins);
			}
			if (initAdvisorTitanLevel != 10)
			{
				_output.WriteZ(97U, initAdvisorTitanLevel);
			}
			if (playerOnlineThresholdSecs != 30)
			{
				_output.WriteZ(98U, playerOnlineThresholdSecs);
			}
			if (playerIdleThresholdMins != 15)
			{
				_output.WriteZ(99U, playerIdleThresholdMins);
			}
			if (playerLapsedThresholdDays != 14)
			{
				_output.WriteZ(100U, playerLapsedThresholdDays);
			}
			if (!string.IsNullOrEmpty(abTestTrackerName1))
			{
				_output.Write(101U, abTestTrackerName1);
			}
			if (!string.IsNullOrEmpty(abTestTrackerGroup1))
			{
				_output.Write(102U, abTestTrackerGroup1);
			}
			if (!string.IsNullOrEmpty(abTestTrackerName2))
			{
				_output.Write(103U, abTestTrackerName2);
			}
			if (!string.IsNullOrEmpty(abTestTrackerGroup2))
			{
				_output.Write(104U, abTestTrackerGroup2);
			}
			if (!string.IsNullOrEmpty(abTestTrackerName3))
			{
				_output.Write(105U, abTestTrackerName3);
			}
			if (!string.IsNullOrEmpty(abTestTrackerGroup3))
			{
				_output.Write(106U, abTestTrackerGroup3);
			}
			if (!string.IsNullOrEmpty(abTestTrackerName4))
			{
				_output.Write(107U, abTestTrackerName4);
			}
			if (!string.IsNullOrEmpty(abTestTrackerGroup4))
			{
				_output.Write(108U, abTestTrackerGroup4);
			}
			if (abTestTrackerTutorialGroup != 0L)
			{
				_output.Write(109U, abTestTrackerTutorialGroup);
			}
			if (eliteModeHonourThreshold != 0L)
			{
				_output.Write(110U, eliteModeHonourThreshold);
			}
			if (gameCenterLoginTimeoutWithoutCintaSeconds != 120U)
			{
				_output.Write(111U, gameCenterLoginTimeoutWithoutCintaSeconds);
			}
			if (gameCenterLoginTimeoutWithCintaSeconds != 5U)
			{
				_output.Write(112U, gameCenterLoginTimeoutWithCintaSeconds);
			}
			if (initialFreeBattleStoneTopups != 10)
			{
				_output.WriteZ(113U, initialFreeBattleStoneTopups);
			}
			if (battleBtnNeedsUnwrapAction != null)
			{
				_output.Write(114U, battleBtnNeedsUnwrapAction);
			}
			if (maxSimultaneousTroopUpgrades != 0L)
			{
				_output.Write(115U, maxSimultaneousTroopUpgrades);
			}
			// Bools are written only when true, so false needs no key on the wire.
			if (allowSimultaneousBlacksmithAndTroopUpgrades)
			{
				_output.Write(116U, allowSimultaneousBlacksmithAndTroopUpgrades);
			}
			if (troopUpgradeTimes)
			{
				_output.Write(117U, troopUpgradeTimes);
			}
			if (networkRetryCount != 0)
			{
				_output.WriteZ(118U, networkRetryCount);
			}
			if (networkRetryWaitTime != 0)
			{
				_output.WriteZ(119U, networkRetryWaitTime);
			}
			// An inequality test against "default" rather than an emptiness test. Both "" and null
			// pass it and reach Write.
			if (iapBundleGroup != "default")
			{
				_output.Write(120U, iapBundleGroup);
			}
			if (feedbackEmail != null)
			{
				_output.Write(121U, feedbackEmail);
			}
			_output.Write(122U, memberLastActivityThresholdsMins);
			if (!string.IsNullOrEmpty(projectSelectedPrefab_id))
			{
				_output.Write(123U, projectSelectedPrefab_id);
			}
			if (feedbackSubject != null)
			{
				_output.Write(124U, feedbackSubject);
			}
			if (feedbackBody != null)
			{
				_output.Write(125U, feedbackBody);
			}
			if (!string.IsNullOrEmpty(warOutpostSelectedPrefab_id))
			{
				_output.Write(126U, warOutpostSelectedPrefab_id);
			}
			_output.Write(127U, preloadAssets_id);
			if (troopDonationReqCooldownSeconds != 0L)
			{
				_output.Write(128U, troopDonationReqCooldownSeconds);
			}
			if (troopDonationReqSkipPrice != null)
			{
				_output.Write(129U, troopDonationReqSkipPrice);
			}
			if (baseRebuildingActions != null)
			{
				_output.Write(130U, baseRebuildingActions);
			}
			_output.Write(131U, lodBlurUnsupportedDevices);
			_output.Write(132U, lodUltraDevices);
			if (!string.IsNullOrEmpty(troopDamagePool_id))
			{
				_output.Write(133U, troopDamagePool_id);
			}
			if (!string.IsNullOrEmpty(buildingDamagePool_id))
			{
				_output.Write(134U, buildingDamagePool_id);
			}
			if (maxChatMessageLength != 255U)
			{
				_output.Write(135U, maxChatMessageLength);
			}
			if (maxRequestMembershipCommentLength != 255U)
			{
				_output.Write(136U, maxRequestMembershipCommentLength);
			}
			if (maxApproveMembershipCommentLength != 255U)
			{
				_output.Write(137U, maxApproveMembershipCommentLength);
			}
			if (maxKickMemberCommentLength != 255U)
			{
				_output.Write(138U, maxKickMemberCommentLength);
			}
			if (maxRequestTroopDonationCommentLength != 255U)
			{
				_output.Write(139U, maxRequestTroopDonationCommentLength);
			}
			if (rateGameCastleLevel != 0)
			{
				_output.WriteZ(140U, rateGameCastleLevel);
			}
			if (rateGameBattleCount != 0)
			{
				_output.WriteZ(141U, rateGameBattleCount);
			}
			if (minPlayerName != 2U)
			{
				_output.Write(142U, minPlayerName);
			}
			if (minAllianceName != 2U)
			{
				_output.Write(143U, minAllianceName);
			}
			if (rateGameLink != null)
			{
				_output.Write(144U, rateGameLink);
			}
			if (askPushNotificationAttackCount != 5)
			{
				_output.WriteZ(145U, askPushNotificationAttackCount);
			}
			if (noahPassActionIds != null)
			{
				_output.Write(146U, noahPassActionIds);
			}
			_output.Write(147U, preloadBuildings_id);
			if (dailyRewardPeriod != 79200)
			{
				_output.WriteZ(148U, dailyRewardPeriod);
			}
			if (allianceWarForfeitScore != 1000)
			{
				_output.WriteZ(149U, allianceWarForfeitScore);
			}
			// Non-zero float defaults are tested the same way. costToBuyGoldModifier is skipped
			// only at -1f, and costToBuyPlatinumModifier only at 2f.
			if (costToBuyGoldFactor != 10f)
			{
				_output.Write(150U, costToBuyGoldFactor);
			}
			if (costToBuyGoldModifier != -1f)
			{
				_output.Write(151U, costToBuyGoldModifier);
			}
			if (costToBuyPlatinumFactor != 10f)
			{
				_output.Write(152U, costToBuyPlatinumFactor);
			}
			if (costToBuyPlatinumModifier != 2f)
			{
				_output.Write(153U, costToBuyPlatinumModifier);
			}
			if (dailyRewardPeriods != null)
			{
				_output.Write(154U, dailyRewardPeriods);
			}
			if (dailyCampaignPeriods != null)
			{
				_output.Write(155U, dailyCampaignPeriods);
			}
			_output.Write(156U, dailyCampaigns_id);
			_output.Write(157U, dailyCampaignDefaultWinDifficulty);
			if (dailyCampaignNodes != 0L)
			{
				_output.Write(158U, dailyCampaignNodes);
			}
			_output.Write(159U, preTutorialBundles_id);
			_output.Write(160U, postTutorialBundles_id);
			if (termsOfServiceLink != null)
			{
				_output.Write(161U, termsOfServiceLink);
			}
			// Nested config objects such as guardianMode, deviceConfig and friendConfig are
			// written only when not null.
			if (guardianMode != null)
			{
				_output.Write(164U, guardianMode);
			}
			// Enum arrays are written one element at a time, each cast to uint under key 165. A
			// null or empty array writes nothing, so a fresh reader keeps the empty initializer.
			if (claimGoldInsteadOfStash != null && claimGoldInsteadOfStash.Length > 0)
			{
				for (int _ix = 0, _len = claimGoldInsteadOfStash.Length; _ix < _len; _ix++)
				{
					_output.Write(165U, (uint)claimGoldInsteadOfStash[_ix]);
				}
			}
			if (deviceConfig != null)
			{
				_output.Write(166U, deviceConfig);
			}
			if (friendConfig != null)
			{
				_output.Write(167U, friendConfig);
			}
			if (maxMinutesForTimeLimitedBundleNotification != 60U)
			{
				_output.Write(168U, maxMinutesForTimeLimitedBundleNotification);
			}
			if (!string.IsNullOrEmpty(facebookPermissionString))
			{
				_output.Write(169U, facebookPermissionString);
			}
			if (!string.IsNullOrEmpty(facebookFriendQueryString))
			{
				_output.Write(170U, facebookFriendQueryString);
			}
			if (tempProjectWarmUpTime != null)
			{
				_output.Write(171U, tempProjectWarmUpTime);
			}
			if (tempProjectRampDownTime != null)
			{
				_output.Write(172U, tempProjectRampDownTime);
			}
			if (!string.IsNullOrEmpty(statForResourceDrop_id))
			{
				_output.Write(173U, statForResourceDrop_id);
			}
			// The int array for key 174 is written with WriteZ and no test, like keys 58 and 59.
			_output.WriteZ(174U, pointsEventBuyMultiples);
			if (materialMatchBonus != 0.0f)
			{
				_output.Write(175U, materialMatchBonus);
			}
			if (spellLevelRange != null)
			{
				_output.Write(176U, spellLevelRange);
			}
			if (themeGameConfig != null)
			{
				_output.Write(177U, themeGameConfig);
			}
			// Another string array written unconditionally, under key 178.
			_output.Write(178U, disabledSlashCommands);
			if (titanBrowseCompactMinTitans != 0)
			{
				_output.WriteZ(179U, titanBrowseCompactMinTitans);
			}
			if (androidPermissions != null)
			{
				_output.Write(181U, androidPermissions);
			}
			if (mithrilCap != 0)
			{
				_output.WriteZ(182U, mithrilCap);
			}
			if (mithrilClearBuyCost != 0)
			{
				_output.WriteZ(183U, mithrilClearBuyCost);
			}
			// The id list for mithrilBasePlateLayers is written even when empty. The resolved
			// assets are never written.
			_output.Write(184U, mithrilBasePlateLayers_id);
			if (battleResultDebugLengthLimit != 0)
			{
				_output.WriteZ(185U, battleResultDebugLengthLimit);
			}
			_output.Write(186U, latencyRPCNamesToReport);
			// The same per-element uint writing as key 165, applied to
			// stashBattleStonesInsteadOfClaim under key 187.
			if (stashBattleStonesInsteadOfClaim != null && stashBattleStonesInsteadOfClaim.Length > 0)
			{
				for (int _ix = 0, _len = stashBattleStonesInsteadOfClaim.Length; _ix < _len; _ix++)
				{
					_output.Write(187U, (uint)stashBattleStonesInsteadOfClaim[_ix]);
				}
			}
		}
	}
}
