/*
 * Holds battle tuning values and the ids of the assets and one requirement a battle uses, and
 * moves them to and from a keyed binary stream. ReadKey and Write use the same integer key per
 * field, so a value written under a key is read back into that field. Each string id field is the
 * stored form; a matching JsonIgnore property turns it into a UnityAsset, UnityAsset array or
 * RequirementTemplate on first use, through the GameConfig that GetDb returns, and keeps the
 * result in a private field. Write leaves out a value equal to its default, and ReadKey leaves a
 * field at its initializer when its key is absent, so each field's initializer, DefaultValue
 * attribute and Write comparison must agree.
 */
using System.ComponentModel;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
	/// <summary>
	/// Overrides ReadKey and Write from RakshaItem. GetDb, used by every lazy property below, is
	/// called unqualified and so comes from the base type.
	/// </summary>
	public class BattleConfig : RakshaItem
	{
		#region Data
		/// <summary>
		/// Key 1, read with ReadIntZ and written with WriteZ; the two calls must stay paired for a
		/// key. A value of 0 is never written and reads back as 0 from the initializer.
		/// </summary>
		[DefaultValue(0)]
		public int battleConfigVersion;
	
		/// <summary>
		/// Keys 3 and 4 hold maxMana and maxManaDisplay as two independent values; nothing here
		/// ties one to the other.
		/// </summary>
		[DefaultValue(0)]
		public int maxMana;
	
		[DefaultValue(0)]
		public int maxManaDisplay;
	
		/// <summary>
		/// Key 5, same integer handling as the other int fields: not written when 0.
		/// </summary>
		[DefaultValue(0)]
		public int battleSecondsGiven;
	
		/// <summary>
		/// Key 6; null is the default, Write skips the key when null, and a stream without key 6
		/// leaves the field null.
		/// </summary>
		[DefaultValue(null)]
		public Resource battleCost;
	
		/// <summary>
		/// Key 7. An empty or null id means no asset: Write skips the key and the property below
		/// returns null without calling GetDb.
		/// </summary>
		[DefaultValue("")]
		public string homeWorldBackground_id = string.Empty;

		/// <summary>
		/// Cache for the resolved asset. Once it is non-null, later changes to
		/// homeWorldBackground_id do not re-resolve it, because the getter only looks up while the
		/// cache is null.
		/// </summary>
		private UnityAsset _homeWorldBackground;
		/// <summary>
		/// JsonIgnore keeps the resolved object out of JSON output, so only the string id is
		/// serialized for this asset.
		/// </summary>
		[JsonIgnore]
		public UnityAsset homeWorldBackground
		{
			get
			{
				// A lookup runs only while nothing is cached and the id is non-empty. If the
				// lookup gave null, the cache stays null and the next get tries again.
				if(_homeWorldBackground == null
					&& !string.IsNullOrEmpty(homeWorldBackground_id))
				{
					// GetDb can return null here; the getter then returns null and retries on the
					// next call.
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						// Whatever GetUnityAssetById returns is stored, null included; a null
						// result leaves the retry path open.
						_homeWorldBackground = _config_core.GetUnityAssetById(homeWorldBackground_id);
					}
				}
				
				return _homeWorldBackground;
			}
		}

	
		/// <summary>
		/// Key 8; resolved by the same lazy pattern as homeWorldBackground.
		/// </summary>
		[DefaultValue("")]
		public string battleWorldBackground_id = string.Empty;

		private UnityAsset _battleWorldBackground;
		[JsonIgnore]
		public UnityAsset battleWorldBackground
		{
			get
			{
				if(_battleWorldBackground == null
					&& !string.IsNullOrEmpty(battleWorldBackground_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_battleWorldBackground = _config_core.GetUnityAssetById(battleWorldBackground_id);
					}
				}
				
				return _battleWorldBackground;
			}
		}

	
		/// <summary>
		/// Key 9. Kept apart from battleCost (key 6); each is read, written and defaulted to null
		/// independently.
		/// </summary>
		[DefaultValue(null)]
		public Resource campaignBattleCost;
	
		/// <summary>
		/// Key 10; same id-plus-lazy-lookup pattern.
		/// </summary>
		[DefaultValue("")]
		public string mountainWorldBackground_id = string.Empty;

		private UnityAsset _mountainWorldBackground;
		[JsonIgnore]
		public UnityAsset mountainWorldBackground
		{
			get
			{
				if(_mountainWorldBackground == null
					&& !string.IsNullOrEmpty(mountainWorldBackground_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_mountainWorldBackground = _config_core.GetUnityAssetById(mountainWorldBackground_id);
					}
				}
				
				return _mountainWorldBackground;
			}
		}

	
		/// <summary>
		/// Key 11. Write compares the float exactly with 0f, so any non-zero value, however small,
		/// is written.
		/// </summary>
		[DefaultValue(0f)]
		public float attackedByTroopCalloutRange;
	
		[DefaultValue(0)]
		public int lowLodViewFilterMaxScore;
	
		[DefaultValue(0)]
		public int highLodViewFilterMaxScore;
	
		/// <summary>
		/// Key 14, defaulting to true. Write emits the key only when the value is false, and a
		/// stream without key 14 leaves it true through this initializer. For example, set to
		/// false, written, then read back gives false; set to true, nothing is written and reading
		/// still gives true.
		/// </summary>
		[DefaultValue(true)]
		public bool useLowestWallConnection = true;
	
		/// <summary>
		/// Keys 15 to 17 are bools defaulting to false, written only when true.
		/// </summary>
		[DefaultValue(false)]
		public bool useNeverwhereEffectStacking;
	
		[DefaultValue(false)]
		public bool useNeverwhereHealthAvgEffect;
	
		[DefaultValue(false)]
		public bool useTimeBasedProjectile;
	
		/// <summary>
		/// Keys 50 to 56 and 58 to 61 are asset ids, each resolved lazily by its property through
		/// GetUnityAssetById.
		/// </summary>
		[DefaultValue("")]
		public string selectionEffect_id = string.Empty;

		/// <summary>
		/// Once this is non-null it is returned on every later get, even if the id changes.
		/// </summary>
		private UnityAsset _selectionEffect;
		[JsonIgnore]
		public UnityAsset selectionEffect
		{
			get
			{
				if(_selectionEffect == null
					&& !string.IsNullOrEmpty(selectionEffect_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_selectionEffect = _config_core.GetUnityAssetById(selectionEffect_id);
					}
				}
				
				return _selectionEffect;
			}
		}

	
		[DefaultValue("")]
		public string healthBar_id = string.Empty;

		private UnityAsset _healthBar;
		[JsonIgnore]
		public UnityAsset healthBar
		{
			get
			{
				if(_healthBar == null
					&& !string.IsNullOrEmpty(healthBar_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_healthBar = _config_core.GetUnityAssetById(healthBar_id);
					}
				}
				
				return _healthBar;
			}
		}

	
		[DefaultValue("")]
		public string rangeRadius_id = string.Empty;

		private UnityAsset _rangeRadius;
		[JsonIgnore]
		public UnityAsset rangeRadius
		{
			get
			{
				if(_rangeRadius == null
					&& !string.IsNullOrEmpty(rangeRadius_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_rangeRadius = _config_core.GetUnityAssetById(rangeRadius_id);
					}
				}
				
				return _rangeRadius;
			}
		}

	
		[DefaultValue("")]
		public string constructionOverlay_id = string.Empty;

		private UnityAsset _constructionOverlay;
		[JsonIgnore]
		public UnityAsset constructionOverlay
		{
			get
			{
				if(_constructionOverlay == null
					&& !string.IsNullOrEmpty(constructionOverlay_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_constructionOverlay = _config_core.GetUnityAssetById(constructionOverlay_id);
					}
				}
				
				return _constructionOverlay;
			}
		}

	
		[DefaultValue("")]
		public string moveEffect_id = string.Empty;

		private UnityAsset _moveEffect;
		[JsonIgnore]
		public UnityAsset moveEffect
		{
			get
			{
				if(_moveEffect == null
					&& !string.IsNullOrEmpty(moveEffect_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_moveEffect = _config_core.GetUnityAssetById(moveEffect_id);
					}
				}
				
				return _moveEffect;
			}
		}

	
		[DefaultValue("")]
		public string goldHarvestingEffect_id = string.Empty;

		private UnityAsset _goldHarvestingEffect;
		[JsonIgnore]
		public UnityAsset goldHarvestingEffect
		{
			get
			{
				if(_goldHarvestingEffect == null
					&& !string.IsNullOrEmpty(goldHarvestingEffect_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_goldHarvestingEffect = _config_core.GetUnityAssetById(goldHarvestingEffect_id);
					}
				}
				
				return _goldHarvestingEffect;
			}
		}

	
		[DefaultValue("")]
		public string goldStoringEffect_id = string.Empty;

		private UnityAsset _goldStoringEffect;
		[JsonIgnore]
		public UnityAsset goldStoringEffect
		{
			get
			{
				if(_goldStoringEffect == null
					&& !string.IsNullOrEmpty(goldStoringEffect_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_goldStoringEffect = _config_core.GetUnityAssetById(goldStoringEffect_id);
					}
				}
				
				return _goldStoringEffect;
			}
		}

	
		[DefaultValue("")]
		public string deployTarget_id = string.Empty;

		private UnityAsset _deployTarget;
		[JsonIgnore]
		public UnityAsset deployTarget
		{
			get
			{
				if(_deployTarget == null
					&& !string.IsNullOrEmpty(deployTarget_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployTarget = _config_core.GetUnityAssetById(deployTarget_id);
					}
				}
				
				return _deployTarget;
			}
		}

	
		[DefaultValue("")]
		public string deployTroopRadius_id = string.Empty;

		private UnityAsset _deployTroopRadius;
		[JsonIgnore]
		public UnityAsset deployTroopRadius
		{
			get
			{
				if(_deployTroopRadius == null
					&& !string.IsNullOrEmpty(deployTroopRadius_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployTroopRadius = _config_core.GetUnityAssetById(deployTroopRadius_id);
					}
				}
				
				return _deployTroopRadius;
			}
		}

	
		[DefaultValue("")]
		public string deploySpellRadius_id = string.Empty;

		private UnityAsset _deploySpellRadius;
		[JsonIgnore]
		public UnityAsset deploySpellRadius
		{
			get
			{
				if(_deploySpellRadius == null
					&& !string.IsNullOrEmpty(deploySpellRadius_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deploySpellRadius = _config_core.GetUnityAssetById(deploySpellRadius_id);
					}
				}
				
				return _deploySpellRadius;
			}
		}

	
		[DefaultValue("")]
		public string buyPlacementOverlay_id = string.Empty;

		private UnityAsset _buyPlacementOverlay;
		[JsonIgnore]
		public UnityAsset buyPlacementOverlay
		{
			get
			{
				if(_buyPlacementOverlay == null
					&& !string.IsNullOrEmpty(buyPlacementOverlay_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_buyPlacementOverlay = _config_core.GetUnityAssetById(buyPlacementOverlay_id);
					}
				}
				
				return _buyPlacementOverlay;
			}
		}

	
		/// <summary>
		/// Key 62; 0 is not written.
		/// </summary>
		[DefaultValue(0)]
		public int maxTransitionsLowLOD;
	
		/// <summary>
		/// Key 63, defaulting to 10. Write skips it only when it equals 10. Changing just the
		/// initializer or just that comparison would make a stored 10 read back as a different
		/// value.
		/// </summary>
		[DefaultValue(10)]
		public int maxTransitionsHighLOD = 10;
	
		/// <summary>
		/// Keys 64 and 65. These arrays have no DefaultValue, start empty rather than null, and
		/// ReadKey replaces them whole with ReadFloats; Write passes them on without a default
		/// check.
		/// </summary>
		public float[] collidableRadiusRanges = new float[0];
	
		public float[] collidableRadiusRangesCanvas = new float[0];
	
		/// <summary>
		/// Keys 66 to 69 are asset ids for lines and the target radius, using the same lazy lookup.
		/// </summary>
		[DefaultValue("")]
		public string deployLine_id = string.Empty;

		private UnityAsset _deployLine;
		[JsonIgnore]
		public UnityAsset deployLine
		{
			get
			{
				if(_deployLine == null
					&& !string.IsNullOrEmpty(deployLine_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployLine = _config_core.GetUnityAssetById(deployLine_id);
					}
				}
				
				return _deployLine;
			}
		}

	
		[DefaultValue("")]
		public string deployLineInward_id = string.Empty;

		private UnityAsset _deployLineInward;
		[JsonIgnore]
		public UnityAsset deployLineInward
		{
			get
			{
				if(_deployLineInward == null
					&& !string.IsNullOrEmpty(deployLineInward_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployLineInward = _config_core.GetUnityAssetById(deployLineInward_id);
					}
				}
				
				return _deployLineInward;
			}
		}

	
		[DefaultValue("")]
		public string deployLineOutward_id = string.Empty;

		private UnityAsset _deployLineOutward;
		[JsonIgnore]
		public UnityAsset deployLineOutward
		{
			get
			{
				if(_deployLineOutward == null
					&& !string.IsNullOrEmpty(deployLineOutward_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployLineOutward = _config_core.GetUnityAssetById(deployLineOutward_id);
					}
				}
				
				return _deployLineOutward;
			}
		}

	
		[DefaultValue("")]
		public string deployTargetRadius_id = string.Empty;

		private UnityAsset _deployTargetRadius;
		[JsonIgnore]
		public UnityAsset deployTargetRadius
		{
			get
			{
				if(_deployTargetRadius == null
					&& !string.IsNullOrEmpty(deployTargetRadius_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployTargetRadius = _config_core.GetUnityAssetById(deployTargetRadius_id);
					}
				}
				
				return _deployTargetRadius;
			}
		}

	
		[DefaultValue("")]
		public string attackedReplayRequirement_id = string.Empty;

		/// <summary>
		/// Resolved through GetRequirementById rather than the asset lookup used by the other
		/// properties, so it gives a RequirementTemplate.
		/// </summary>
		private RequirementTemplate _attackedReplayRequirement;
		[JsonIgnore]
		public RequirementTemplate attackedReplayRequirement
		{
			get
			{
				if(_attackedReplayRequirement == null
					&& !string.IsNullOrEmpty(attackedReplayRequirement_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_attackedReplayRequirement = _config_core.GetRequirementById(attackedReplayRequirement_id);
					}
				}
				
				return _attackedReplayRequirement;
			}
		}

	
		/// <summary>
		/// Key 71, defaulting to 1f; Write compares with exactly 1f, so 1f is never written and
		/// reads back from this initializer.
		/// </summary>
		[DefaultValue(1f)]
		public float spellDragGameTimeScale = 1f;
	
		/// <summary>
		/// Keys 76 to 79 are pathfinder values with non-zero defaults 2f, 6f, 0.5f and 0.33f. Each
		/// initializer, attribute and Write comparison uses the same literal, so a default value
		/// round-trips without being written.
		/// </summary>
		[DefaultValue(2f)]
		public float pathFinderBaseBuildingCrossCost = 2f;
	
		[DefaultValue(6f)]
		public float pathFinderMaxBuildingCrossCost = 6f;
	
		[DefaultValue(0.5f)]
		public float pathFinderGlobalBuildingCrossCostMultiplier = 0.5f;
	
		[DefaultValue(0.33f)]
		public float pathFinderTileRandomness = 0.33f;
	
		/// <summary>
		/// Key 72, written only when true.
		/// </summary>
		[DefaultValue(false)]
		public bool useUnityTimeScale;
	
		/// <summary>
		/// Keys 73 and 74, written only when non-zero.
		/// </summary>
		[DefaultValue(0f)]
		public float fastForwardSpeedMax;
	
		[DefaultValue(0f)]
		public float fastForwardSpeedIncrement;
	
		/// <summary>
		/// Keys 80 to 83 are building prefab and overlay ids, each resolved lazily.
		/// </summary>
		[DefaultValue("")]
		public string buildingStartRemovePrefab_id = string.Empty;

		private UnityAsset _buildingStartRemovePrefab;
		[JsonIgnore]
		public UnityAsset buildingStartRemovePrefab
		{
			get
			{
				if(_buildingStartRemovePrefab == null
					&& !string.IsNullOrEmpty(buildingStartRemovePrefab_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_buildingStartRemovePrefab = _config_core.GetUnityAssetById(buildingStartRemovePrefab_id);
					}
				}
				
				return _buildingStartRemovePrefab;
			}
		}

	
		[DefaultValue("")]
		public string buildingRemovingPrefab_id = string.Empty;

		private UnityAsset _buildingRemovingPrefab;
		[JsonIgnore]
		public UnityAsset buildingRemovingPrefab
		{
			get
			{
				if(_buildingRemovingPrefab == null
					&& !string.IsNullOrEmpty(buildingRemovingPrefab_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_buildingRemovingPrefab = _config_core.GetUnityAssetById(buildingRemovingPrefab_id);
					}
				}
				
				return _buildingRemovingPrefab;
			}
		}

	
		[DefaultValue("")]
		public string buildingRemovedPrefab_id = string.Empty;

		private UnityAsset _buildingRemovedPrefab;
		[JsonIgnore]
		public UnityAsset buildingRemovedPrefab
		{
			get
			{
				if(_buildingRemovedPrefab == null
					&& !string.IsNullOrEmpty(buildingRemovedPrefab_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_buildingRemovedPrefab = _config_core.GetUnityAssetById(buildingRemovedPrefab_id);
					}
				}
				
				return _buildingRemovedPrefab;
			}
		}

	
		[DefaultValue("")]
		public string buildingUpgradeOverlay_id = string.Empty;

		private UnityAsset _buildingUpgradeOverlay;
		[JsonIgnore]
		public UnityAsset buildingUpgradeOverlay
		{
			get
			{
				if(_buildingUpgradeOverlay == null
					&& !string.IsNullOrEmpty(buildingUpgradeOverlay_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_buildingUpgradeOverlay = _config_core.GetUnityAssetById(buildingUpgradeOverlay_id);
					}
				}
				
				return _buildingUpgradeOverlay;
			}
		}

	
		/// <summary>
		/// Keys 84 and 85, floats written only when non-zero.
		/// </summary>
		[DefaultValue(0f)]
		public float spellPrecastDuration;
	
		[DefaultValue(0f)]
		public float spellPrecastTimeScale;
	
		/// <summary>
		/// Key 86. The id list starts as an empty array and is replaced whole by ReadStrings on
		/// read.
		/// </summary>
		public string[] targetedOverlays_id = new string[0];

		private UnityAsset[] _targetedOverlays;
		[JsonIgnore]
		public UnityAsset[] targetedOverlays
		{
			get
			{
				// Unlike the single-id properties, this one checks only the cache and not whether
				// the id list is empty, so it asks GetUnityAssetsList even for zero ids. Whatever
				// array comes back, empty or not, is cached.
				if(_targetedOverlays == null)
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						// A null result from GetUnityAssetsList leaves the cache null, so the
						// lookup repeats on the next get.
						_targetedOverlays = _config_core.GetUnityAssetsList(targetedOverlays_id);
					}
				}
				
				return _targetedOverlays;
			}
		}

	
		/// <summary>
		/// Key 87; same array lookup and caching as targetedOverlays.
		/// </summary>
		public string[] targetableOverlays_id = new string[0];

		private UnityAsset[] _targetableOverlays;
		[JsonIgnore]
		public UnityAsset[] targetableOverlays
		{
			get
			{
				if(_targetableOverlays == null)
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_targetableOverlays = _config_core.GetUnityAssetsList(targetableOverlays_id);
					}
				}
				
				return _targetableOverlays;
			}
		}

	
		/// <summary>
		/// Key 88; single asset id with the usual lazy lookup.
		/// </summary>
		[DefaultValue("")]
		public string deployCommandRadius_id = string.Empty;

		private UnityAsset _deployCommandRadius;
		[JsonIgnore]
		public UnityAsset deployCommandRadius
		{
			get
			{
				if(_deployCommandRadius == null
					&& !string.IsNullOrEmpty(deployCommandRadius_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_deployCommandRadius = _config_core.GetUnityAssetById(deployCommandRadius_id);
					}
				}
				
				return _deployCommandRadius;
			}
		}

	
		/// <summary>
		/// Key 89, defaulting to 2f; written only when different from 2f.
		/// </summary>
		[DefaultValue(2f)]
		public float defaultRepairingSeconds = 2f;
	
		/// <summary>
		/// Keys 90 and 91 are troop overlay id lists, resolved the same way as keys 86 and 87.
		/// </summary>
		public string[] troopTargetedOverlays_id = new string[0];

		private UnityAsset[] _troopTargetedOverlays;
		[JsonIgnore]
		public UnityAsset[] troopTargetedOverlays
		{
			get
			{
				if(_troopTargetedOverlays == null)
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_troopTargetedOverlays = _config_core.GetUnityAssetsList(troopTargetedOverlays_id);
					}
				}
				
				return _troopTargetedOverlays;
			}
		}

	
		public string[] troopTargetableOverlays_id = new string[0];

		private UnityAsset[] _troopTargetableOverlays;
		[JsonIgnore]
		public UnityAsset[] troopTargetableOverlays
		{
			get
			{
				if(_troopTargetableOverlays == null)
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_troopTargetableOverlays = _config_core.GetUnityAssetsList(troopTargetableOverlays_id);
					}
				}
				
				return _troopTargetableOverlays;
			}
		}

	
		/// <summary>
		/// Key 92; single asset id with lazy lookup.
		/// </summary>
		[DefaultValue("")]
		public string scoutingHud_id = string.Empty;

		private UnityAsset _scoutingHud;
		[JsonIgnore]
		public UnityAsset scoutingHud
		{
			get
			{
				if(_scoutingHud == null
					&& !string.IsNullOrEmpty(scoutingHud_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_scoutingHud = _config_core.GetUnityAssetById(scoutingHud_id);
					}
				}
				
				return _scoutingHud;
			}
		}

	
		/// <summary>
		/// Key 93, written only when true.
		/// </summary>
		[DefaultValue(false)]
		public bool suspendAbilityWhileBusy;
	
		/// <summary>
		/// Key 94, defaulting to true and written only when false, like useLowestWallConnection.
		/// </summary>
		[DefaultValue(true)]
		public bool stackDeployTroopButtons = true;
	
		/// <summary>
		/// Key 95, the highest key handled in ReadKey and the last one Write emits.
		/// </summary>
		[DefaultValue("")]
		public string floatingCombatText_id = string.Empty;

		private UnityAsset _floatingCombatText;
		[JsonIgnore]
		public UnityAsset floatingCombatText
		{
			get
			{
				if(_floatingCombatText == null
					&& !string.IsNullOrEmpty(floatingCombatText_id))
				{
					GameConfig _config_core = GetDb<GameConfig>();
					if(_config_core != null)
					{
						_floatingCombatText = _config_core.GetUnityAssetById(floatingCombatText_id);
					}
				}
				
				return _floatingCombatText;
			}
		}
		#endregion

		/// <summary>
		/// Leaves every field at its initializer. A stream read into this object changes only the
		/// fields whose keys appear.
		/// </summary>
		public BattleConfig() : base()
		{
		}

		/// <summary>
		/// Passes the root on to RakshaItem. The lazy properties depend on GetDb, and this type
		/// does not show how GetDb reaches its data.
		/// </summary>
		public BattleConfig(RakshaRoot root) : base(root)
		{
		}

		#region Read
		/// <summary>
		/// Assigns the field that belongs to one key. Keys can arrive in any order; if a key
		/// appears twice, the later read overwrites the earlier one, because each case simply
		/// assigns.
		/// </summary>
		protected override void ReadKey(int _key, ProtoInput _input)
		{
			switch(_key)
			{
				// The numbering has gaps. Keys 2, 18 to 49, 57 and 75 are not mapped and fall to
				// the default branch.
				case 1:
					battleConfigVersion = _input.ReadIntZ();
					break;
			
				case 3:
					maxMana = _input.ReadIntZ();
					break;
			
				case 4:
					maxManaDisplay = _input.ReadIntZ();
					break;
			
				case 5:
					battleSecondsGiven = _input.ReadIntZ();
					break;
			
				// ReadObject is given the Resource type and its result is cast back; the same
				// happens for key 9.
				case 6:
					battleCost = (Resource)_input.ReadObject(typeof(Resource));
					break;
			
				case 7:
					homeWorldBackground_id = _input.ReadString();
					break;
			
				case 8:
					battleWorldBackground_id = _input.ReadString();
					break;
			
				case 9:
					campaignBattleCost = (Resource)_input.ReadObject(typeof(Resource));
					break;
			
				case 10:
					mountainWorldBackground_id = _input.ReadString();
					break;
			
				case 11:
					attackedByTroopCalloutRange = _input.ReadFloat();
					break;
			
				case 12:
					lowLodViewFilterMaxScore = _input.ReadIntZ();
					break;
			
				case 13:
					highLodViewFilterMaxScore = _input.ReadIntZ();
					break;
			
				case 14:
					useLowestWallConnection = _input.ReadBool();
					break;
			
				case 15:
					useNeverwhereEffectStacking = _input.ReadBool();
					break;
			
				case 16:
					useNeverwhereHealthAvgEffect = _input.ReadBool();
					break;
			
				case 17:
					useTimeBasedProjectile = _input.ReadBool();
					break;
			
				// Key 50 follows key 17 directly in this switch; every key in between is skipped
				// by the default branch.
				case 50:
					selectionEffect_id = _input.ReadString();
					break;
			
				case 51:
					healthBar_id = _input.ReadString();
					break;
			
				case 52:
					rangeRadius_id = _input.ReadString();
					break;
			
				case 53:
					constructionOverlay_id = _input.ReadString();
					break;
			
				case 54:
					moveEffect_id = _input.ReadString();
					break;
			
				case 55:
					goldHarvestingEffect_id = _input.ReadString();
					break;
			
				case 56:
					goldStoringEffect_id = _input.ReadString();
					break;
			
				// Key 58 follows 56; key 57 reaches the default branch.
				case 58:
					deployTarget_id = _input.ReadString();
					break;
			
				case 59:
					deployTroopRadius_id = _input.ReadString();
					break;
			
				case 60:
					deploySpellRadius_id = _input.ReadString();
					break;
			
				case 61:
					buyPlacementOverlay_id = _input.ReadString();
					break;
			
				case 62:
					maxTransitionsLowLOD = _input.ReadIntZ();
					break;
			
				case 63:
					maxTransitionsHighLOD = _input.ReadIntZ();
					break;
			
				// Replaces the whole array rather than appending, so reading key 64 twice keeps
				// only the second list.
				case 64:
					collidableRadiusRanges = _input.ReadFloats();
					break;
			
				case 65:
					collidableRadiusRangesCanvas = _input.ReadFloats();
					break;
			
				case 66:
					deployLine_id = _input.ReadString();
					break;
			
				case 67:
					deployLineInward_id = _input.ReadString();
					break;
			
				case 68:
					deployLineOutward_id = _input.ReadString();
					break;
			
				case 69:
					deployTargetRadius_id = _input.ReadString();
					break;
			
				case 70:
					attackedReplayRequirement_id = _input.ReadString();
					break;
			
				case 71:
					spellDragGameTimeScale = _input.ReadFloat();
					break;
			
				case 72:
					useUnityTimeScale = _input.ReadBool();
					break;
			
				case 73:
					fastForwardSpeedMax = _input.ReadFloat();
					break;
			
				case 74:
					fastForwardSpeedIncrement = _input.ReadFloat();
					break;
			
				// Key 76 follows 74; key 75 is skipped.
				case 76:
					pathFinderBaseBuildingCrossCost = _input.ReadFloat();
					break;
			
				case 77:
					pathFinderMaxBuildingCrossCost = _input.ReadFloat();
					break;
			
				case 78:
					pathFinderGlobalBuildingCrossCostMultiplier = _input.ReadFloat();
					break;
			
				case 79:
					pathFinderTileRandomness = _input.ReadFloat();
					break;
			
				case 80:
					buildingStartRemovePrefab_id = _input.ReadString();
					break;
			
				case 81:
					buildingRemovingPrefab_id = _input.ReadString();
					break;
			
				case 82:
					buildingRemovedPrefab_id = _input.ReadString();
					break;
			
				case 83:
					buildingUpgradeOverlay_id = _input.ReadString();
					break;
			
				case 84:
					spellPrecastDuration = _input.ReadFloat();
					break;
			
				case 85:
					spellPrecastTimeScale = _input.ReadFloat();
					break;
			
				// Replaces the stored id list, but any array already cached in _targetedOverlays
				// is kept and is not rebuilt from the new ids.
				case 86:
					targetedOverlays_id = _input.ReadStrings();
					break;
			
				case 87:
					targetableOverlays_id = _input.ReadStrings();
					break;
			
				case 88:
					deployCommandRadius_id = _input.ReadString();
					break;
			
				case 89:
					defaultRepairingSeconds = _input.ReadFloat();
					break;
			
				case 90:
					troopTargetedOverlays_id = _input.ReadStrings();
					break;
			
				case 91:
					troopTargetableOverlays_id = _input.ReadStrings();
					break;
			
				case 92:
					scoutingHud_id = _input.ReadString();
					break;
			
				case 93:
					suspendAbilityWhileBusy = _input.ReadBool();
					break;
			
				case 94:
					stackDeployTroopButtons = _input.ReadBool();
					break;
			
				case 95:
					floatingCombatText_id = _input.ReadString();
					break;
			
				// Any key with no case here has its value handed to Skip and no field changes.
				default:
					_input.Skip();
					break;
			}
		}
		#endregion

		#region Write
		/// <summary>
		/// Emits fields in ascending key order. Only the stored ids are written, never the resolved
		/// assets or requirement.
		/// </summary>
		public override void Write(ProtoOutput _output)
		{
			// Each scalar is compared with its default before writing, so a field left at its
			// default produces no key and reads back from its initializer.
			if(battleConfigVersion != 0)
			{
				_output.WriteZ(1, battleConfigVersion);
			}
			
			if(maxMana != 0)
			{
				_output.WriteZ(3, maxMana);
			}
			
			if(maxManaDisplay != 0)
			{
				_output.WriteZ(4, maxManaDisplay);
			}
			
			if(battleSecondsGiven != 0)
			{
				_output.WriteZ(5, battleSecondsGiven);
			}
			
			// Null Resource values are left out, and key 6 is then absent from the stream.
			if(battleCost != null)
			{
				_output.Write(6, (ProtoItem)battleCost);
			}
			
			// Null and empty ids both produce no key, so reading them back always gives the
			// empty-string initializer.
			if(!string.IsNullOrEmpty(homeWorldBackground_id))
			{
				_output.Write(7, homeWorldBackground_id);
			}
			
			if(!string.IsNullOrEmpty(battleWorldBackground_id))
			{
				_output.Write(8, battleWorldBackground_id);
			}
			
			if(campaignBattleCost != null)
			{
				_output.Write(9, (ProtoItem)campaignBattleCost);
			}
			
			if(!string.IsNullOrEmpty(mountainWorldBackground_id))
			{
				_output.Write(10, mountainWorldBackground_id);
			}
			
			if(attackedByTroopCalloutRange != 0f)
			{
				_output.Write(11, attackedByTroopCalloutRange);
			}
			
			if(lowLodViewFilterMaxScore != 0)
			{
				_output.WriteZ(12, lowLodViewFilterMaxScore);
			}
			
			if(highLodViewFilterMaxScore != 0)
			{
				_output.WriteZ(13, highLodViewFilterMaxScore);
			}
			
			// Inverted test: true is the default, so only false is written.
			if(useLowestWallConnection != true)
			{
				_output.Write(14, useLowestWallConnection);
			}
			
			if(useNeverwhereEffectStacking != false)
			{
				_output.Write(15, useNeverwhereEffectStacking);
			}
			
			if(useNeverwhereHealthAvgEffect != false)
			{
				_output.Write(16, useNeverwhereHealthAvgEffect);
			}
			
			if(useTimeBasedProjectile != false)
			{
				_output.Write(17, useTimeBasedProjectile);
			}
			
			if(!string.IsNullOrEmpty(selectionEffect_id))
			{
				_output.Write(50, selectionEffect_id);
			}
			
			if(!string.IsNullOrEmpty(healthBar_id))
			{
				_output.Write(51, healthBar_id);
			}
			
			if(!string.IsNullOrEmpty(rangeRadius_id))
			{
				_output.Write(52, rangeRadius_id);
			}
			
			if(!string.IsNullOrEmpty(constructionOverlay_id))
			{
				_output.Write(53, constructionOverlay_id);
			}
			
			if(!string.IsNullOrEmpty(moveEffect_id))
			{
				_output.Write(54, moveEffect_id);
			}
			
			if(!string.IsNullOrEmpty(goldHarvestingEffect_id))
			{
				_output.Write(55, goldHarvestingEffect_id);
			}
			
			if(!string.IsNullOrEmpty(goldStoringEffect_id))
			{
				_output.Write(56, goldStoringEffect_id);
			}
			
			if(!string.IsNullOrEmpty(deployTarget_id))
			{
				_output.Write(58, deployTarget_id);
			}
			
			if(!string.IsNullOrEmpty(deployTroopRadius_id))
			{
				_output.Write(59, deployTroopRadius_id);
			}
			
			if(!string.IsNullOrEmpty(deploySpellRadius_id))
			{
				_output.Write(60, deploySpellRadius_id);
			}
			
			if(!string.IsNullOrEmpty(buyPlacementOverlay_id))
			{
				_output.Write(61, buyPlacementOverlay_id);
			}
			
			if(maxTransitionsLowLOD != 0)
			{
				_output.WriteZ(62, maxTransitionsLowLOD);
			}
			
			// Compares with 10 to match the initializer; with a value of 0, key 63 is written.
			if(maxTransitionsHighLOD != 10)
			{
				_output.WriteZ(63, maxTransitionsHighLOD);
			}
			
			// The float arrays are written with no emptiness or null check, unlike every scalar
			// above.
			_output.Write(64, collidableRadiusRanges);
			
			_output.Write(65, collidableRadiusRangesCanvas);
			
			if(!string.IsNullOrEmpty(deployLine_id))
			{
				_output.Write(66, deployLine_id);
			}
			
			if(!string.IsNullOrEmpty(deployLineInward_id))
			{
				_output.Write(67, deployLineInward_id);
			}
			
			if(!string.IsNullOrEmpty(deployLineOutward_id))
			{
				_output.Write(68, deployLineOutward_id);
			}
			
			if(!string.IsNullOrEmpty(deployTargetRadius_id))
			{
				_output.Write(69, deployTargetRadius_id);
			}
			
			if(!string.IsNullOrEmpty(attackedReplayRequirement_id))
			{
				_output.Write(70, attackedReplayRequirement_id);
			}
			
			// Compares with 1f, the default of spellDragGameTimeScale.
			if(spellDragGameTimeScale != 1f)
			{
				_output.Write(71, spellDragGameTimeScale);
			}
			
			if(useUnityTimeScale != false)
			{
				_output.Write(72, useUnityTimeScale);
			}
			
			if(fastForwardSpeedMax != 0f)
			{
				_output.Write(73, fastForwardSpeedMax);
			}
			
			if(fastForwardSpeedIncrement != 0f)
			{
				_output.Write(74, fastForwardSpeedIncrement);
			}
			
			// Each pathfinder value is compared with its own literal default, so a value such as
			// 0.33f on key 79 is never written.
			if(pathFinderBaseBuildingCrossCost != 2f)
			{
				_output.Write(76, pathFinderBaseBuildingCrossCost);
			}
			
			if(pathFinderMaxBuildingCrossCost != 6f)
			{
				_output.Write(77, pathFinderMaxBuildingCrossCost);
			}
			
			if(pathFinderGlobalBuildingCrossCostMultiplier != 0.5f)
			{
				_output.Write(78, pathFinderGlobalBuildingCrossCostMultiplier);
			}
			
			if(pathFinderTileRandomness != 0.33f)
			{
				_output.Write(79, pathFinderTileRandomness);
			}
			
			if(!string.IsNullOrEmpty(buildingStartRemovePrefab_id))
			{
				_output.Write(80, buildingStartRemovePrefab_id);
			}
			
			if(!string.IsNullOrEmpty(buildingRemovingPrefab_id))
			{
				_output.Write(81, buildingRemovingPrefab_id);
			}
			
			if(!string.IsNullOrEmpty(buildingRemovedPrefab_id))
			{
				_output.Write(82, buildingRemovedPrefab_id);
			}
			
			if(!string.IsNullOrEmpty(buildingUpgradeOverlay_id))
			{
				_output.Write(83, buildingUpgradeOverlay_id);
			}
			
			if(spellPrecastDuration != 0f)
			{
				_output.Write(84, spellPrecastDuration);
			}
			
			if(spellPrecastTimeScale != 0f)
			{
				_output.Write(85, spellPrecastTimeScale);
			}
			
			// The string-id arrays for keys 86, 87, 90 and 91 are also written with no check.
			_output.Write(86, targetedOverlays_id);
			
			_output.Write(87, targetableOverlays_id);
			
			if(!string.IsNullOrEmpty(deployCommandRadius_id))
			{
				_output.Write(88, deployCommandRadius_id);
			}
			
			// Compares with 2f, matching the initializer of defaultRepairingSeconds.
			if(defaultRepairingSeconds != 2f)
			{
				_output.Write(89, defaultRepairingSeconds);
			}
			
			_output.Write(90, troopTargetedOverlays_id);
			
			_output.Write(91, troopTargetableOverlays_id);
			
			if(!string.IsNullOrEmpty(scoutingHud_id))
			{
				_output.Write(92, scoutingHud_id);
			}
			
			if(suspendAbilityWhileBusy != false)
			{
				_output.Write(93, suspendAbilityWhileBusy);
			}
			
			// Like key 14, this key is written only when the value is false.
			if(stackDeployTroopButtons != true)
			{
				_output.Write(94, stackDeployTroopButtons);
			}
			
			// Last key written, matching the last case in ReadKey.
			if(!string.IsNullOrEmpty(floatingCombatText_id))
			{
				_output.Write(95, floatingCombatText_id);
			}
		}
		#endregion
	}
}
