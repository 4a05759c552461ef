/*
 * Holds client UI configuration: mostly string ids naming assets, sprites, requirements, chests
 * and titans, plus a few tuning numbers and nested config objects. ReadKey fills the public fields
 * from a keyed binary stream, and Write emits them under the same keys, leaving out values that
 * equal their defaults. The JsonIgnore attributes keep resolved objects out of JSON, so serialized
 * data carries only the ids. Each JsonIgnore property turns its id into an object on first use
 * through the GameConfig returned by the inherited GetDb, and keeps the result in a matching
 * private field. A lookup only succeeds once that GameConfig is reachable, and nothing in this
 * class clears a cached object afterwards.
 */
using UnityEngine;
using raksha;
using com.torvinex.ui;
using System.ComponentModel;
using JsonFx.Json;
using com.torvinex.wolf;

namespace com.torvinex.wolf.config
{
   /// <summary>
   /// Overrides RakshaItem's ReadKey and Write and calls the inherited GetDb to reach the
   /// GameConfig that turns ids into objects. Without that database, every resolved property below
   /// returns null, while the raw _id fields still hold their strings.
   /// </summary>
   public class UIConfig : RakshaItem
   {
      /// <summary>
      /// Each asset slot is a pair: a public string id that ReadKey, Write and JSON handle, and a
      /// private field of the resolved type that only the matching getter fills. An empty id marks
      /// the slot as unset, and the getter then returns null without consulting GameConfig. The
      /// DefaultValue here must agree with the empty-string test in Write, since both treat "" as
      /// the value not worth storing.
      /// </summary>
      [DefaultValue("")]
      public string goldIcon_id = "";
      /// <summary>
      /// Cache for the goldIcon property. Null means either "not looked up yet" or "looked up and
      /// not found". Because both cases look the same, a missing asset is looked up again on every
      /// read instead of being remembered as absent.
      /// </summary>
      UnityAsset _goldIcon = null;
      [DefaultValue("")]
      public string platinumIcon_id = "";
      UnityAsset _platinumIcon = null;
      [DefaultValue("")]
      public string premiumIcon_id = "";
      UnityAsset _premiumIcon = null;
      [DefaultValue("")]
      public string honorIcon_id = "";
      UnityAsset _honorIcon = null;
      [DefaultValue("")]
      public string stonesIcon_id = "";
      UnityAsset _stonesIcon = null;
      [DefaultValue("")]
      public string moraleIcon_id = "";
      UnityAsset _moraleIcon = null;
      [DefaultValue("")]
      public string honorGuardianIcon_id = "";
      UnityAsset _honorGuardianIcon = null;
      /// <summary>
      /// Read from key 10 with ReadFloat. Write leaves it out when it equals 0.0f, so zero and
      /// "never set" look the same on the wire, while a value such as 1.5f is written. Because
      /// -0.0f compares equal to 0.0f, a negative zero is also dropped and comes back as the
      /// initializer's 0.0f.
      /// </summary>
      [DefaultValue(0.0f)]
      public float resourceAnimation = 0.0f;
      /// <summary>
      /// Plain string with no resolving property. The text travels through key 11 unchanged, and
      /// nothing in this class parses or checks its format, so a malformed value only shows up
      /// wherever it is consumed.
      /// </summary>
      [DefaultValue("")]
      public string goldBarColor = "";
      [DefaultValue("")]
      public string verifiedAllianceIcon_id = "";
      UnityAsset _verifiedAllianceIcon = null;

      /// <summary>
      /// Nested config object, read whole from key 13 with ReadObject and written back only while
      /// non-null. A null here simply leaves key 13 out of the stream.
      /// </summary>
      [DefaultValue(null)]
      public CanvasHudConfig canvasHudConfig = null;

      /// <summary>
      /// Role ids for the guildHallRoles property. Unlike the single-id fields, this starts as an
      /// empty array, and Write emits key 14 for it without any emptiness or null test, so even an
      /// empty list is handed to the output writer.
      /// </summary>
      public string[] guildHallRoles_id = new string[]{};
      /// <summary>
      /// Resolved roles. The getter tests only this cache for null, not whether the id array is
      /// empty, so even an empty id list triggers a GetAllianceRoleConfigsList call once GameConfig
      /// is reachable.
      /// </summary>
      AllianceRole[] _guildHallRoles = null;
      /// <summary>
      /// Second role list, resolved and written the same way as guildHallRoles_id but under key 15.
      /// </summary>
      public string[] throneRoomRoles_id = new string[]{};
      AllianceRole[] _throneRoomRoles = null;

      /// <summary>
      /// Written to key 16 only when true. False is never stored, so a reader that sees no key 16
      /// keeps this initializer's false.
      /// </summary>
      [DefaultValue(false)]
      public bool hideKeyboardInputPreview = false;
      /// <summary>
      /// Write compares against the same 0.6f literal. A value of 0.6f produces no key 17 and comes
      /// back from this initializer on reload, while 0.75f is written and read back as 0.75f.
      /// Changing the default here without changing Write and the attribute would make an unwritten
      /// value reload differently from what was saved.
      /// </summary>
      [DefaultValue(0.6f)]
      public float hideKeyboardInputAboveScreenRatio = 0.6f;

      /// <summary>
      /// From here on, the single-id slots are read and written under keys 48 and up. Keys 18 to 47
      /// have no field in this class.
      /// </summary>
      [DefaultValue("")]
      public string arenaSeasonPointsIcon_id = "";
      /// <summary>
      /// Cache for arenaSeasonPointsIcon. Like every single-asset cache, it is filled only on the
      /// first successful lookup and never reset by ReadKey, so reading a new id into
      /// arenaSeasonPointsIcon_id does not replace an asset that was already resolved.
      /// </summary>
      UnityAsset _arenaSeasonPointsIcon = null;

      [DefaultValue("")]
      public string floatingTooltipOverlay_id = "";
      UnityAsset _floatingTooltipOverlay = null;

      [DefaultValue("")]
      public string harvestOverlayUI_id = "";
      UnityAsset _harvestOverlayUI = null;
      [DefaultValue("")]
      public string harvestManaOverlayUI_id = "";
      UnityAsset _harvestManaOverlayUI = null;

      [DefaultValue("")]
      public string underconstructionOverlayUI_id = "";
      UnityAsset _underconstructionOverlayUI = null;

      /// <summary>
      /// Key 57. Keys 53 to 56 between this and underconstructionOverlayUI_id have no field here,
      /// and ReadKey skips them.
      /// </summary>
      [DefaultValue("")]
      public string onyxIcon_id = "";
      UnityAsset _onyxIcon = null;

      [DefaultValue("")]
      public string allianceMapPrefab_id = "";
      UnityAsset _allianceMapPrefab = null;

      [DefaultValue("")]
      public string warMapPrefab_id = "";
      UnityAsset _warMapPrefab = null;

      [DefaultValue("")]
      public string dailyPlatinumResultDialog_id = "";
      UnityAsset _dailyPlatinumResultDialog = null;

      [DefaultValue("")]
      public string leaderboardDialog_id = "";
      UnityAsset _leaderboardDialog = null;

      [DefaultValue("")]
      public string singleLeaderboardDialog_id = "";
      UnityAsset _singleLeaderboardDialog = null;

      [DefaultValue("")]
      public string flagSelectorUI_id = "";
      UnityAsset _flagSelectorUI = null;

      [DefaultValue("")]
      public string allianceInfoDialog_id = "";
      UnityAsset _allianceInfoDialog = null;

      [DefaultValue("")]
      public string highlightArrow_id = "";
      UnityAsset _highlightArrow = null;

      [DefaultValue("")]
      public string warLeaderboard_id = "";
      UnityAsset _warLeaderboard = null;

      [DefaultValue("")]
      public string messengerPanel_id = "";
      UnityAsset _messengerPanel = null;

      [DefaultValue("")]
      public string contestFinishedDialog_id = "";
      UnityAsset _contestFinishedDialog = null;

      [DefaultValue("")]
      public string kingdomLeagueLeaderboard_id = "";
      UnityAsset _kingdomLeagueLeaderboard = null;
      
      [DefaultValue("")]
      public string leagueChangedDialog_id = "";
      UnityAsset _leagueChangedDialog = null;

      [DefaultValue("")]
      public string searchAllianceDialog_id = "";
      UnityAsset _searchAllianceDialog = null;

      [DefaultValue("")]
      public string contestPointsIcon_id = "";
      UnityAsset _contestPointsIcon = null;

      [DefaultValue("")]
      public string chargeBuildingOverlayUI_id = "";
      UnityAsset _chargeBuildingOverlayUI = null;

      [DefaultValue("")]
      public string battleStoneUsedDialog_id = "";
      UnityAsset _battleStoneUsedDialog = null;

      [DefaultValue("")]
      public string campaignMapPrefab_id = "";
      UnityAsset _campaignMapPrefab = null;
      
      [DefaultValue("")]
      public string blacksmithOverlay_id = "";
      UnityAsset _blacksmithOverlay = null;

      [DefaultValue("")]
      public string troopUpgradesDialog_id = "";
      UnityAsset _troopUpgradesDialog = null;

      [DefaultValue("")]
      public string changeNameDialog_id = "";
      UnityAsset _changeNameDialog = null;

      [DefaultValue("")]
      public string inventoryDialog_id = "";
      UnityAsset _inventoryDialog = null;

      [DefaultValue("")]
      public string troopUpgradedDialog_id = "";
      UnityAsset _troopUpgradedDialog = null;

      [DefaultValue("")]
      public string blacksmithUpgradingContextImg_id = "";
      UnityAsset _blacksmithUpgradingContextImg = null;

      [DefaultValue("")]
      public string reportOffenceDialog_id = "";
      UnityAsset _reportOffenceDialog = null;

      [DefaultValue("")]
      public string removingOverlayUI_id = "";
      UnityAsset _removingOverlayUI = null;

      /// <summary>
      /// List of asset ids resolved together through GetUnityAssetsList rather than one
      /// GetUnityAssetById call per id. Like the role lists, it is written under key 84 whether or
      /// not it holds anything.
      /// </summary>
      public string[] kingdomLeagueIcons_id = new string[]{};
      /// <summary>
      /// Array cache for kingdomLeagueIcons. A non-null result is kept even if it is empty, because
      /// the getter checks only for null.
      /// </summary>
      UnityAsset[] _kingdomLeagueIcons = null;

      [DefaultValue("")]
      public string kingdomLeagueInactiveDialog_id = "";
      UnityAsset _kingdomLeagueInactiveDialog = null;

      [DefaultValue("")]
      public string kingdomLeagueWaitingDialog_id = "";
      UnityAsset _kingdomLeagueWaitingDialog = null;

      [DefaultValue("")]
      public string kingdomLeagueStartedDialog_id = "";
      UnityAsset _kingdomLeagueStartedDialog = null;

      [DefaultValue("")]
      public string kingdomLeagueInprogressDialog_id = "";
      UnityAsset _kingdomLeagueInprogressDialog = null;

      [DefaultValue("")]
      public string kingdomLeagueEndedDialog_id = "";
      UnityAsset _kingdomLeagueEndedDialog = null;

      [DefaultValue("")]
      public string kingdomLeaguePostDialog_id = "";
      UnityAsset _kingdomLeaguePostDialog = null;

      /// <summary>
      /// Key 91. The actions that follow are stored as objects under the next key, 92.
      /// </summary>
      [DefaultValue("")]
      public string resumeBattleDialog_id = "";
      UnityAsset _resumeBattleDialog = null;
      /// <summary>
      /// Actions are kept as objects rather than ids, so there is no lazy property for them.
      /// ReadKey builds them under key 92 through BaseAction.ReadAndCreate, which lets BaseAction
      /// decide how each element is created. Write stores the array whenever it is non-null, which
      /// includes the empty array set here.
      /// </summary>
      public BaseAction[] resumeBattleActions = new BaseAction[]{};

      /// <summary>
      /// Key 94. Key 93 lies between this and resumeBattleActions and has no case in ReadKey.
      /// </summary>
      [DefaultValue("")]
      public string diamondConfirmDialog_id = "";
      UnityAsset _diamondConfirmDialog = null;

      [DefaultValue("")]
      public string alliancePortalDialog_id = "";
      UnityAsset _alliancePortalDialog = null;

      [DefaultValue("")]
      public string donateTroopDialog_id = "";
      UnityAsset _donateTroopDialog = null;

      [DefaultValue("")]
      public string chatTroopRequest_id = "";
      UnityAsset _chatTroopRequest = null;

      /// <summary>
      /// Key 99. Key 98 after chatTroopRequest_id (97) is unused and falls to the default branch
      /// when read.
      /// </summary>
      [DefaultValue("")]
      public string chatMessageButtonUI_id = "";
      UnityAsset _chatMessageButtonUI = null;
      [DefaultValue("")]
      public string chatMessageUI_id = "";
      UnityAsset _chatMessageUI = null;

      [DefaultValue("")]
      public string overlaySprite_id = "";
      UnityAsset _overlaySprite = null;

      [DefaultValue("")]
      public string newsFeedPrefab_id = "";
      UnityAsset _newsFeedPrefab = null;

      [DefaultValue("")]
      public string questDialog_id = "";
      UnityAsset _questDialog = null;
      [DefaultValue("")]
      public string questAvailableItem_id = "";
      UnityAsset _questAvailableItem = null;
      [DefaultValue("")]
      public string questCompleteItem_id = "";
      UnityAsset _questCompleteItem = null;
      /// <summary>
      /// Stored with WriteZ and read back with ReadIntZ under key 106, and omitted when it is 1,
      /// the same value as this initializer. A value of 2 is written; a value of 1 is not.
      /// </summary>
      [DefaultValue(1)]
      public int suggestedQuestsPerCategory = 1;

      [DefaultValue("")]
      public string boostSelectorDialog_id = "";
      UnityAsset _boostSelectorDialog = null;

      [DefaultValue("")]
      public string worldMapPrefab_id = "";
      UnityAsset _worldMapPrefab = null;

      [DefaultValue("")]
      public string chatRequestJoinUI_id = "";
      UnityAsset _chatRequestJoinUI = null;

      [DefaultValue("")]
      public string tooltipOverlayPrefab_id = "";
      UnityAsset _tooltipOverlayPrefab = null;

      /// <summary>
      /// Key 111. Write skips it when it equals 3, so the initializer, the attribute and the check
      /// in Write must keep the same number, or an omitted value would reload as something else.
      /// </summary>
      [DefaultValue(3)]
      public int maximumSuggestedQuests = 3;

      /// <summary>
      /// Key 112, stored as a float and dropped on write when exactly 2.0f. A value like 2.5f is
      /// stored and read back unchanged with ReadFloat.
      /// </summary>
      [DefaultValue(2.0f)]
      public float questNotificationDelay = 2.0f;

      [DefaultValue("")]
      public string defaultTooltipPrefab_id = "";
      UnityAsset _defaultTooltipPrefab = null;

      [DefaultValue("")]
      public string troopDetailDialogPrefab_id = "";
      UnityAsset _troopDetailDialogPrefab = null;

      /// <summary>
      /// Kept as objects read by ReadObjects under key 115, with no factory, unlike
      /// resumeBattleActions. Written while non-null, so the empty initial array is still written.
      /// </summary>
      public StatRangeName[] statRangeNames = new StatRangeName[]{};

      /// <summary>
      /// Requirement slots resolve through GetRequirementById instead of the asset lookup. They
      /// follow the same rules as the asset caches: an empty id returns null, and a failed lookup
      /// is retried on the next read.
      /// </summary>
      [DefaultValue("")]
      public string allianceButtonRequirement_id = "";
      RequirementTemplate _allianceButtonRequirement = null;
      [DefaultValue("")]
      public string showQuestRequirement_id = "";
      RequirementTemplate _showQuestRequirement = null;

      [DefaultValue("")]
      public string demonstrateDragPrefab_id = "";
      UnityAsset _demonstrateDragPrefab = null;

      [DefaultValue("")]
      public string profileConflictDialog_id = "";
      UnityAsset _profileConflictDialog = null;

      [DefaultValue("")]
      public string hubDialog_id = "";
      UnityAsset _hubDialog = null;

      [DefaultValue("")]
      public string settingsDialog_id = "";
      UnityAsset _settingsDialog = null;

      [DefaultValue("")]
      public string profileConflictConfirmDialog_id = "";
      UnityAsset _profileConflictConfirmDialog = null;

      [DefaultValue("")]
      public string chestDialog_id = "";
      UnityAsset _chestDialog = null;

      [DefaultValue("")]
      public string rewardDialog_id = "";
      UnityAsset _rewardDialog = null;

      [DefaultValue("")]
      public string troopUpgradeDialogPrefab_id = "";
      UnityAsset _troopUpgradeDialogPrefab = null;

      [DefaultValue("")]
      public string defaultResourceRequirementDialog_id = "";
      UnityAsset _defaultResourceRequirementDialog = null;
      [DefaultValue("")]
      public string battleStoneRequirementDialog_id = "";
      UnityAsset _battleStoneRequirementDialog = null;
      [DefaultValue("")]
      public string imageResourceRequirementDialog_id = "";
      UnityAsset _imageResourceRequirementDialog = null;

      /// <summary>
      /// Portrait slots cache ScalingSprite values fetched with GetScalingSpriteById, a different
      /// GameConfig lookup from the UnityAsset fields, so an id here has to name a scaling sprite
      /// rather than a plain asset.
      /// </summary>
      [DefaultValue("")]
      public string goldPortrait_id = "";
      ScalingSprite _goldPortrait = null;
      [DefaultValue("")]
      public string platinumPortrait_id = "";
      ScalingSprite _platinumPortrait = null;
      [DefaultValue("")]
      public string premiumPortrait_id = "";
      ScalingSprite _premiumPortrait = null;
      /// <summary>
      /// Key 133. Key 132 between premiumPortrait_id (131) and this one has no case and is skipped
      /// on read.
      /// </summary>
      [DefaultValue("")]
      public string stonesPortrait_id = "";
      ScalingSprite _stonesPortrait = null;
      [DefaultValue("")]
      public string loyaltyPortrait_id = "";
      ScalingSprite _loyaltyPortrait = null;
      [DefaultValue("")]
      public string kingdomLockedDialog_id = "";
      UnityAsset _kingdomLockedDialog = null;

      // title screen
      [DefaultValue("")]
      public string titleScreenTexture_id = "";
      UnityAsset _titleScreenTexture = null;

      // *************************************
      // titan dialogs, etc.

      [DefaultValue("")]
      public string enhanceTitanDialog_id = "";

      UnityAsset _enhanceTitanDialog = null;

      [DefaultValue("")]
      public string allianceProjectContextMenu_id = "";
      UnityAsset _allianceProjectContextMenu = null;

      [DefaultValue("")]
      public string allianceHubMenu_id = "";
      UnityAsset _allianceHubMenu = null;
      
      /// <summary>
      /// Objects read under key 140 with ReadObjects and written whenever the array is non-null.
      /// There is no id resolution, so entries are used as stored.
      /// </summary>
      public RewardDialogByType[] rewardDialogsByType = new RewardDialogByType[]{};

      [DefaultValue("")]
      public string manaTargetOverlayUI_id = "";
      UnityAsset _manaTargetOverlayUI = null;
      [DefaultValue("")]
      public string titanEnhanceLevelUpDialog_id = "";
      UnityAsset _titanEnhanceLevelUpDialog = null;
      [DefaultValue("")]
      public string notificationsDialog_id = "";
      UnityAsset _notificationsDialog = null;
      [DefaultValue("")]
      public string allianceProjectCompleteDialog_id = "";
      UnityAsset _allianceProjectCompleteDialog = null;
      [DefaultValue("")]
      public string duplicateTitanDialog_id = "";
      UnityAsset _duplicateTitanDialog = null;
      /// <summary>
      /// Objects under key 146. As with rewardDialogsByType, the empty initial array is non-null
      /// and so is still written.
      /// </summary>
      public ElementSpriteByType[] elementSpritesByType = new ElementSpriteByType[]{};

      [DefaultValue("")]
      public string upgradeOverlayUI_id = "";
      UnityAsset _upgradeOverlayUI = null;
      [DefaultValue("")]
      public string titanShrineOverlayUI_id = "";
      UnityAsset _titanShrineOverlayUI = null;
      [DefaultValue("")]
      public string titanCollectionDialog_id = "";
      UnityAsset _titanCollectionDialog = null;
      [DefaultValue("")]
      public string spellTooltip_id = "";
      UnityAsset _spellTooltip = null;
      [DefaultValue("")]
      public string titanManaSprite_id = "";
      UnityAsset _titanManaSprite = null;
      [DefaultValue("")]
      public string kingdomMapPrefab_id = "";
      UnityAsset _kingdomMapPrefab = null;
      [DefaultValue("")]
      public string statTooltipPrefab_id = "";
      UnityAsset _statTooltipPrefab = null;
      [DefaultValue("")]
      public string kingdomRaidPrefab_id = "";
      UnityAsset _kingdomRaidPrefab = null;
      /// <summary>
      /// Nested object read whole with ReadObject under key 155 and written only when non-null, so
      /// a null here means no key 155 in the output.
      /// </summary>
      [DefaultValue(null)]
      public ChestContentConfig chestContents = null;
      [DefaultValue("")]
      public string materialRewardDialog_id = "";
      UnityAsset _materialRewardDialog = null;
      [DefaultValue("")]
      public string deployManaOverlayUI_id = "";
      UnityAsset _deployManaOverlayUI = null;
      [DefaultValue("")]
      public string findAllianceDialog_id = "";
      UnityAsset _findAllianceDialog = null;
      [DefaultValue("")]
      public string selectAvatarDialog_id = "";
      UnityAsset _selectAvatarDialog = null;
      [DefaultValue("")]
      public string repairingOverlayUI_id = "";
      UnityAsset _repairingOverlayUI = null;
      [DefaultValue("")]
      public string defenceResultDialog_id = "";
      UnityAsset _defenceResultDialog = null;
      [DefaultValue("")]
      public string alliancePortalOverlay_id = "";
      UnityAsset _alliancePortalOverlay = null;
      /// <summary>
      /// Stored under key 163 but resolved as a ScalingSprite, like the other portrait ids, even
      /// though it sits among UnityAsset slots.
      /// </summary>
      [DefaultValue("")]
      public string donatedTroopsPortrait_id = "";
      ScalingSprite _donatedTroopsPortrait = null;
      [DefaultValue("")]
      public string faqCategoriesDialog_id = "";
      UnityAsset _faqCategoriesDialog = null;
      [DefaultValue("")]
      public string faqCategoryDialog_id = "";
      UnityAsset _faqCategoryDialog = null;
      [DefaultValue("")]
      public string redeemPromoCodeDialog_id = "";
      UnityAsset _redeemPromoCodeDialog = null;
      [DefaultValue("")]
      public string titanCollectionSingleTitanDialog_id = "";
      UnityAsset _titanCollectionSingleTitanDialog = null;
      /// <summary>
      /// Third requirement slot, key 168, resolved through GetRequirementById like
      /// allianceButtonRequirement_id and showQuestRequirement_id.
      /// </summary>
      [DefaultValue("")]
      public string joinAllianceShowRequirement_id = "";
      RequirementTemplate _joinAllianceShowRequirement = null;
      [DefaultValue("")]
      public string obstacleOverlay_id = "";
      UnityAsset _obstacleOverlay = null;
      [DefaultValue("")]
      public string customJapanFont_id = "";
      UnityAsset _customJapanFont = null;
      /// <summary>
      /// Font ids resolved together by GetUnityAssetsList. Written under key 171 with no emptiness
      /// check, like the other string-array fields.
      /// </summary>
      public string[] defaultUIFonts_id = new string[]{};
      UnityAsset[] _defaultUIFonts = null;
      [DefaultValue("")]
      public string titanLevelsDialog_id = "";
      UnityAsset _titanLevelsDialog = null;
      [DefaultValue("")]
      public string customKoreanFont_id = "";
      UnityAsset _customKoreanFont = null;
      [DefaultValue("")]
      public string dailyRewardDialog_id = "";
      UnityAsset _dailyRewardDialog = null;
      [DefaultValue("")]
      public string titanRewardDialog_id = "";
      UnityAsset _titanRewardDialog = null;
      [DefaultValue("")]
      public string battleWinFX_id = "";
      UnityAsset _battleWinFX = null;
      [DefaultValue("")]
      public string battleLoseFX_id = "";
      UnityAsset _battleLoseFX = null;
      [DefaultValue("")]
      public string rewardSplashVFX_id = "";
      UnityAsset _rewardSplashVFX = null;
      /// <summary>
      /// Resolved through GetShopChestById, so the id must name a shop chest. Key 179.
      /// </summary>
      [DefaultValue("")]
      public string boostChest_id = "";
      ShopChestItem _boostChest = null;
      [DefaultValue("")]
      public string dailyCampaignDialog_id = "";
      UnityAsset _dailyCampaignDialog = null;
      /// <summary>
      /// Titan ids resolved as a batch through GetTitansList. Written under key 181
      /// unconditionally, and the cache below is tested only for null.
      /// </summary>
      public string[] previewTitans_id = new string[]{};
      TitanTemplate[] _previewTitans = null;
      [DefaultValue("")]
      public string boostRewardFrame_id = "";
      UnityAsset _boostRewardFrame = null;
      /// <summary>
      /// Key 183. Dropped on write at exactly 0.0f, like resourceAnimation, so an unset and a zero
      /// value cannot be told apart after a round trip.
      /// </summary>
      [DefaultValue(0.0f)]
      public float newsFeedButtonRotateTime = 0.0f;
      [DefaultValue(0.0f)]
      public float chatRotatorRotateTime = 0.0f;
      /// <summary>
      /// Key 185, stored with WriteZ and omitted when 0. A value of 5 is written and restored by
      /// ReadIntZ.
      /// </summary>
      [DefaultValue(0)]
      public int chatRotatorMinLevelForRotate = 0;
      /// <summary>
      /// Resolved with GetClientChestById, a separate lookup from the shop-chest one used by
      /// boostChest_id. Key 186.
      /// </summary>
      [DefaultValue("")]
      public string boostClientChest_id = "";
      ClientChestTemplate _boostClientChest = null;
      /// <summary>
      /// Key 187 with WriteZ. Write omits it only when it equals 20: 20 reloads from this
      /// initializer, 30 is written and read back, and 0 is written because it differs from 20.
      /// </summary>
      [DefaultValue(20)]
      public int timeLimitedBundleHUDRefreshTime = 20;
      [DefaultValue("")]
      public string timeLimitedBundleShopItem_id = "";
      UnityAsset _timeLimitedBundleShopItem = null;
      /// <summary>
      /// Default sprite slot resolved with GetScalingSpriteById. Key 189.
      /// </summary>
      [DefaultValue("")]
      public string timeLimitedBundleShopDefaultSprite_id = "";
      ScalingSprite _timeLimitedBundleShopDefaultSprite = null;
      [DefaultValue("")]
      public string timeLimitedBundleDialog_id = "";
      UnityAsset _timeLimitedBundleDialog = null;
      [DefaultValue("")]
      public string allianceProjectLevelsDialog_id = "";
      UnityAsset _allianceProjectLevelsDialog = null;
      [DefaultValue("")]
      public string tavernCollectDialog_id = "";
      UnityAsset _tavernCollectDialog = null;
      [DefaultValue("")]
      public string tavernConnectDialog_id = "";
      UnityAsset _tavernConnectDialog = null;
      [DefaultValue("")]
      public string timeLimitedLargeSpriteDefault_id = "";
      ScalingSprite _timeLimitedLargeSpriteDefault = null;
      [DefaultValue("")]
      public string tempAllianceProjectAlert_id = "";
      UnityAsset _tempAllianceProjectAlert = null;
      [DefaultValue("")]
      public string boostResourceIcon_id = "";
      UnityAsset _boostResourceIcon = null;
      [DefaultValue("")]
      public string statueBrowseDialog_id = "";
      UnityAsset _statueBrowseDialog = null;
      /// <summary>
      /// Objects read under key 201 with ReadObjects. Keys 198 to 200, between
      /// statueBrowseDialog_id (197) and this field, have no case in ReadKey.
      /// </summary>
      public StatueRarityInfo[] statueRarityInfos = new StatueRarityInfo[]{};
      [DefaultValue("")]
      public string buildingResourceIcon_id = "";
      UnityAsset _buildingResourceIcon = null;
      [DefaultValue("")]
      public string statueUpgradeDialog_id = "";
      UnityAsset _statueUpgradeDialog = null;
      [DefaultValue("")]
      public string titanResourceIcon_id = "";
      UnityAsset _titanResourceIcon = null;
      [DefaultValue("")]
      public string statueIcon_id = "";
      UnityAsset _statueIcon = null;
      [DefaultValue("")]
      public string totaliserDialog_id = "";
      UnityAsset _totaliserDialog = null;
      [DefaultValue("")]
      public string buyPointsDialog_id = "";
      UnityAsset _buyPointsDialog = null;
      [DefaultValue("")]
      public string spellTowerTargetOverlayUI_id = "";
      UnityAsset _spellTowerTargetOverlayUI = null;
      [DefaultValue("")]
      public string titanTrialsDialog_id = "";
      UnityAsset _titanTrialsDialog = null;
      [DefaultValue("")]
      public string titanTrialsDetailDialog_id = "";
      UnityAsset _titanTrialsDetailDialog = null;
      [DefaultValue("")]
      public string evolveTitanDialog_id = "";
      UnityAsset _evolveTitanDialog = null;
      [DefaultValue("")]
      public string nameChangeImage_id = "";
      UnityAsset _nameChangeImage = null;
      [DefaultValue("")]
      public string honourPortrait_id = "";
      ScalingSprite _honourPortrait = null;
      [DefaultValue("")]
      public string mithrilIcon_id = "";
      UnityAsset _mithrilIcon = null;
      [DefaultValue("")]
      public string mithrilSelectDialog_id = "";
      UnityAsset _mithrilSelectDialog = null;
      [DefaultValue("")]
      public string mithrilClearImage_id = "";
      UnityAsset _mithrilClearImage = null;
      [DefaultValue("")]
      public string mithrilInstalledOverlay_id = "";
      UnityAsset _mithrilInstalledOverlay = null;
      [DefaultValue("")]
      public string mithrilCollectionDialog_id = "";
      UnityAsset _mithrilCollectionDialog = null;
      [DefaultValue("")]
      public string mithrilPortrait_id = "";
      ScalingSprite _mithrilPortrait = null;
      [DefaultValue("")]
      public string mithrilResetTokenPortrait_id = "";
      ScalingSprite _mithrilResetTokenPortrait = null;
      [DefaultValue("")]
      public string relicWarRaidPrefab_id = "";
      UnityAsset _relicWarRaidPrefab = null;
      [DefaultValue("")]
      public string relicBiddingLostDialog_id = "";
      UnityAsset _relicBiddingLostDialog = null;
      [DefaultValue("")]
      public string relicWarContestFinishedDialog_id = "";
      /// <summary>
      /// Key 223, the highest key handled by ReadKey and the last one emitted by Write.
      /// </summary>
      UnityAsset _relicWarContestFinishedDialog = null;
      
      /// <summary>
      /// Builds an instance with every field at its initializer, which is exactly the state Write
      /// treats as nothing to store beyond the always-written string arrays and the non-null object
      /// arrays. No root is given, so whether GetDb can find GameConfig is decided by RakshaItem.
      /// </summary>
      public UIConfig()
      {
      }

      /// <summary>
      /// Passes the root straight to the RakshaItem constructor. Nothing in this class stores or
      /// reads it directly.
      /// </summary>
      public UIConfig(RakshaRoot root) : base(root)
      {
      }

      /// <summary>
      /// JsonIgnore keeps the resolved asset out of JSON, so serialized data holds only
      /// goldIcon_id, and the asset is looked up again from the id after loading.
      /// </summary>
      [JsonIgnore]
      public UnityAsset goldIcon
      {
         // Lazy lookup in three steps: skip if the asset is already cached or the id is empty,
         // fetch GameConfig, then ask it for the asset. For example, with goldIcon_id set and
         // GameConfig present, the first read stores the found asset in _goldIcon, and every later
         // read returns that field without a lookup.
         get
         {
            // The empty-id test avoids asking GameConfig for an empty or null id, so an unset slot
            // costs nothing and returns null.
            if(_goldIcon == null && !string.IsNullOrEmpty(goldIcon_id))
            {
               // GameConfig is fetched on every uncached read rather than kept, so a database that
               // becomes available later is picked up on the next read.
               GameConfig gameConfig = GetDb<GameConfig>();
               // With no GameConfig yet, the cache stays null and the property returns null.
               // Nothing marks the failure, so a later read tries again.
               if(gameConfig!=null)
               {
                  // Whatever GetUnityAssetById returns is stored, including null for an unknown
                  // id, which leaves the slot uncached.
                  _goldIcon = gameConfig.GetUnityAssetById(goldIcon_id);
               }
            }
            // Once set, this value is returned even if goldIcon_id changes later, because nothing
            // in this class clears _goldIcon.
            return _goldIcon;
         }
      }

      /// <summary>
      /// The id comes from key 3. An empty id, which Write also leaves out, makes this return null
      /// without touching GameConfig.
      /// </summary>
      [JsonIgnore]
      public UnityAsset platinumIcon
      {
         get
         {
            if(_platinumIcon == null && !string.IsNullOrEmpty(platinumIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _platinumIcon = gameConfig.GetUnityAssetById(platinumIcon_id);
               }
            }
            return _platinumIcon;
         }
      }

      /// <summary>
      /// Key 4. If GameConfig cannot resolve premiumIcon_id, each read repeats the lookup, because
      /// a null result is indistinguishable from "not yet loaded".
      /// </summary>
      [JsonIgnore]
      public UnityAsset premiumIcon
      {
         get
         {
            if(_premiumIcon == null && !string.IsNullOrEmpty(premiumIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _premiumIcon = gameConfig.GetUnityAssetById(premiumIcon_id);
               }
            }
            return _premiumIcon;
         }
      }

      /// <summary>
      /// Key 5. The id spelling here differs from honourPortrait_id further down; the two are
      /// separate fields with separate keys and caches.
      /// </summary>
      [JsonIgnore]
      public UnityAsset honorIcon
      {
         get
         {
            if(_honorIcon == null && !string.IsNullOrEmpty(honorIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _honorIcon = gameConfig.GetUnityAssetById(honorIcon_id);
               }
            }
            return _honorIcon;
         }
      }

      [JsonIgnore]
      public UnityAsset stonesIcon
      {
         get
         {
            if(_stonesIcon == null && !string.IsNullOrEmpty(stonesIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _stonesIcon = gameConfig.GetUnityAssetById(stonesIcon_id);
               }
            }
            return _stonesIcon;
         }
      }

      /// <summary>
      /// Key 7. There is no property for key 8; honorGuardianIcon below uses key 9.
      /// </summary>
      [JsonIgnore]
      public UnityAsset moraleIcon
      {
         get
         {
            if(_moraleIcon == null && !string.IsNullOrEmpty(moraleIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _moraleIcon = gameConfig.GetUnityAssetById(moraleIcon_id);
               }
            }
            return _moraleIcon;
         }
      }

      /// <summary>
      /// Key 9. Reads work only after GetDb can return GameConfig; before that, the property
      /// returns null and caches nothing.
      /// </summary>
      [JsonIgnore]
      public UnityAsset honorGuardianIcon
      {
         get
         {
            if(_honorGuardianIcon == null && !string.IsNullOrEmpty(honorGuardianIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _honorGuardianIcon = gameConfig.GetUnityAssetById(honorGuardianIcon_id);
               }
            }
            return _honorGuardianIcon;
         }
      }

      /// <summary>
      /// Key 12. Resolved like the other icons, but sits after two plain values (keys 10 and 11)
      /// that need no lookup.
      /// </summary>
      [JsonIgnore]
      public UnityAsset verifiedAllianceIcon
      {
         get
         {
            if(_verifiedAllianceIcon == null && !string.IsNullOrEmpty(verifiedAllianceIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _verifiedAllianceIcon = gameConfig.GetUnityAssetById(verifiedAllianceIcon_id);
               }
            }
            return _verifiedAllianceIcon;
         }
      }

      /// <summary>
      /// Resolves a whole list at once. Unlike the single-asset getters, there is no empty-id
      /// guard.
      /// </summary>
      [JsonIgnore]
      public AllianceRole[] guildHallRoles
      {
         get
         {
            // Only the cache is tested. A null result or a missing GameConfig is retried on each
            // read, while a non-null array, even an empty one, is kept from then on.
            if (_guildHallRoles == null)
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if (gameConfig != null)
               {
                  // The entire id array is passed in one call; how unknown ids or duplicates are
                  // handled is decided by GetAllianceRoleConfigsList.
                  _guildHallRoles = gameConfig.GetAllianceRoleConfigsList(guildHallRoles_id);
               }
            }
            return _guildHallRoles;
         }
      }

      /// <summary>
      /// Same list lookup as guildHallRoles but over throneRoomRoles_id from key 15. The two caches
      /// are independent, so resolving one does not fill the other.
      /// </summary>
      [JsonIgnore]
      public AllianceRole[] throneRoomRoles
      {
         get
         {
            if (_throneRoomRoles == null)
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if (gameConfig != null)
               {
                  _throneRoomRoles = gameConfig.GetAllianceRoleConfigsList(throneRoomRoles_id);
               }
            }
            return _throneRoomRoles;
         }
      }

      /// <summary>
      /// Key 48, the first single-id key after the gap that follows the keyboard settings at key
      /// 17.
      /// </summary>
      [JsonIgnore]
      public UnityAsset arenaSeasonPointsIcon
      {
         get
         {
            if(_arenaSeasonPointsIcon == null && !string.IsNullOrEmpty(arenaSeasonPointsIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _arenaSeasonPointsIcon = gameConfig.GetUnityAssetById(arenaSeasonPointsIcon_id);
               }
            }
            return _arenaSeasonPointsIcon;
         }
      }

      [JsonIgnore]
      public UnityAsset floatingTooltipOverlay
      {
         get
         {
            if(_floatingTooltipOverlay == null && !string.IsNullOrEmpty(floatingTooltipOverlay_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _floatingTooltipOverlay = gameConfig.GetUnityAssetById(floatingTooltipOverlay_id);
               }
            }
            return _floatingTooltipOverlay;
         }
      }

      /// <summary>
      /// Key 50. Its neighbour harvestManaOverlayUI uses key 51 and has its own id and cache, so
      /// the two can point at different assets.
      /// </summary>
      [JsonIgnore]
      public UnityAsset harvestOverlayUI
      {
         get
         {
            if(_harvestOverlayUI == null && !string.IsNullOrEmpty(harvestOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _harvestOverlayUI = gameConfig.GetUnityAssetById(harvestOverlayUI_id);
               }
            }
            return _harvestOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset harvestManaOverlayUI
      {
         get
         {
            if(_harvestManaOverlayUI == null && !string.IsNullOrEmpty(harvestManaOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _harvestManaOverlayUI = gameConfig.GetUnityAssetById(harvestManaOverlayUI_id);
               }
            }
            return _harvestManaOverlayUI;
         }
      }

      /// <summary>
      /// Key 52. The next property, onyxIcon, jumps to key 57.
      /// </summary>
      [JsonIgnore]
      public UnityAsset underconstructionOverlayUI
      {
         get
         {
            if(_underconstructionOverlayUI == null && !string.IsNullOrEmpty(underconstructionOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _underconstructionOverlayUI = gameConfig.GetUnityAssetById(underconstructionOverlayUI_id);
               }
            }
            return _underconstructionOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset onyxIcon
      {
         get
         {
            if(_onyxIcon == null && !string.IsNullOrEmpty(onyxIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _onyxIcon = gameConfig.GetUnityAssetById(onyxIcon_id);
               }
            }
            return _onyxIcon;
         }
      }

      /// <summary>
      /// Key 58. The stored asset is whatever GameConfig returns for the id; this class does not
      /// check its kind.
      /// </summary>
      [JsonIgnore]
      public UnityAsset allianceMapPrefab
      {
         get
         {
            if(_allianceMapPrefab == null && !string.IsNullOrEmpty(allianceMapPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _allianceMapPrefab = gameConfig.GetUnityAssetById(allianceMapPrefab_id);
               }
            }
            return _allianceMapPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset warMapPrefab
      {
         get
         {
            if(_warMapPrefab == null && !string.IsNullOrEmpty(warMapPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _warMapPrefab = gameConfig.GetUnityAssetById(warMapPrefab_id);
               }
            }
            return _warMapPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset dailyPlatinumResultDialog
      {
         get
         {
            if(_dailyPlatinumResultDialog == null && !string.IsNullOrEmpty(dailyPlatinumResultDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _dailyPlatinumResultDialog = gameConfig.GetUnityAssetById(dailyPlatinumResultDialog_id);
               }
            }
            return _dailyPlatinumResultDialog;
         }
      }

      /// <summary>
      /// Key 61, paired with singleLeaderboardDialog at key 62. Each has its own id, so they can
      /// name the same or different assets.
      /// </summary>
      [JsonIgnore]
      public UnityAsset leaderboardDialog
      {
         get
         {
            if(_leaderboardDialog == null && !string.IsNullOrEmpty(leaderboardDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _leaderboardDialog = gameConfig.GetUnityAssetById(leaderboardDialog_id);
               }
            }
            return _leaderboardDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset singleLeaderboardDialog
      {
         get
         {
            if(_singleLeaderboardDialog == null && !string.IsNullOrEmpty(singleLeaderboardDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _singleLeaderboardDialog = gameConfig.GetUnityAssetById(singleLeaderboardDialog_id);
               }
            }
            return _singleLeaderboardDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset flagSelectorUI
      {
         get
         {
            if(_flagSelectorUI == null && !string.IsNullOrEmpty(flagSelectorUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _flagSelectorUI = gameConfig.GetUnityAssetById(flagSelectorUI_id);
               }
            }
            return _flagSelectorUI;
         }
      }

      [JsonIgnore]
      public UnityAsset allianceInfoDialog
      {
         get
         {
            if(_allianceInfoDialog == null && !string.IsNullOrEmpty(allianceInfoDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _allianceInfoDialog = gameConfig.GetUnityAssetById(allianceInfoDialog_id);
               }
            }
            return _allianceInfoDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset highlightArrow
      {
         get
         {
            if(_highlightArrow == null && !string.IsNullOrEmpty(highlightArrow_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _highlightArrow = gameConfig.GetUnityAssetById(highlightArrow_id);
               }
            }
            return _highlightArrow;
         }
      }

      [JsonIgnore]
      public UnityAsset warLeaderboard
      {
         get
         {
            if(_warLeaderboard == null && !string.IsNullOrEmpty(warLeaderboard_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _warLeaderboard = gameConfig.GetUnityAssetById(warLeaderboard_id);
               }
            }
            return _warLeaderboard;
         }
      }

      [JsonIgnore]
      public UnityAsset messengerPanel
      {
         get
         {
            if(_messengerPanel == null && !string.IsNullOrEmpty(messengerPanel_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _messengerPanel = gameConfig.GetUnityAssetById(messengerPanel_id);
               }
            }
            return _messengerPanel;
         }
      }

      [JsonIgnore]
      public UnityAsset contestFinishedDialog
      {
         get
         {
            if(_contestFinishedDialog == null && !string.IsNullOrEmpty(contestFinishedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _contestFinishedDialog = gameConfig.GetUnityAssetById(contestFinishedDialog_id);
               }
            }
            return _contestFinishedDialog;
         }
      }

      /// <summary>
      /// Key 69. Resolved independently of the kingdom league dialog slots at keys 85 to 90.
      /// </summary>
      [JsonIgnore]
      public UnityAsset kingdomLeagueLeaderboard
      {
         get
         {
            if(_kingdomLeagueLeaderboard == null && !string.IsNullOrEmpty(kingdomLeagueLeaderboard_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeagueLeaderboard = gameConfig.GetUnityAssetById(kingdomLeagueLeaderboard_id);
               }
            }
            return _kingdomLeagueLeaderboard;
         }
      }

      [JsonIgnore]
      public UnityAsset leagueChangedDialog
      {
         get
         {
            if(_leagueChangedDialog == null && !string.IsNullOrEmpty(leagueChangedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _leagueChangedDialog = gameConfig.GetUnityAssetById(leagueChangedDialog_id);
               }
            }
            return _leagueChangedDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset searchAllianceDialog
      {
         get
         {
            if(_searchAllianceDialog == null && !string.IsNullOrEmpty(searchAllianceDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _searchAllianceDialog = gameConfig.GetUnityAssetById(searchAllianceDialog_id);
               }
            }
            return _searchAllianceDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset contestPointsIcon
      {
         get
         {
            if(_contestPointsIcon == null && !string.IsNullOrEmpty(contestPointsIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _contestPointsIcon = gameConfig.GetUnityAssetById(contestPointsIcon_id);
               }
            }
            return _contestPointsIcon;
         }
      }

      /// <summary>
      /// Key 73. A failed lookup here leaves _chargeBuildingOverlayUI null, so the next read
      /// repeats the GameConfig call.
      /// </summary>
      [JsonIgnore]
      public UnityAsset chargeBuildingOverlayUI
      {
         get
         {
            if(_chargeBuildingOverlayUI == null && !string.IsNullOrEmpty(chargeBuildingOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _chargeBuildingOverlayUI = gameConfig.GetUnityAssetById(chargeBuildingOverlayUI_id);
               }
            }
            return _chargeBuildingOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset battleStoneUsedDialog
      {
         get
         {
            if(_battleStoneUsedDialog == null && !string.IsNullOrEmpty(battleStoneUsedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _battleStoneUsedDialog = gameConfig.GetUnityAssetById(battleStoneUsedDialog_id);
               }
            }
            return _battleStoneUsedDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset campaignMapPrefab
      {
         get
         {
            if(_campaignMapPrefab == null && !string.IsNullOrEmpty(campaignMapPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _campaignMapPrefab = gameConfig.GetUnityAssetById(campaignMapPrefab_id);
               }
            }
            return _campaignMapPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset blacksmithOverlay
      {
         get
         {
            if(_blacksmithOverlay == null && !string.IsNullOrEmpty(blacksmithOverlay_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _blacksmithOverlay = gameConfig.GetUnityAssetById(blacksmithOverlay_id);
               }
            }
            return _blacksmithOverlay;
         }
      }

      [JsonIgnore]
      public UnityAsset troopUpgradesDialog
      {
         get
         {
            if(_troopUpgradesDialog == null && !string.IsNullOrEmpty(troopUpgradesDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _troopUpgradesDialog = gameConfig.GetUnityAssetById(troopUpgradesDialog_id);
               }
            }
            return _troopUpgradesDialog;
         }
      }

      /// <summary>
      /// Key 78. Changing changeNameDialog_id after the first successful read has no effect on this
      /// property, because the cached asset is returned first.
      /// </summary>
      [JsonIgnore]
      public UnityAsset changeNameDialog
      {
         get
         {
            if(_changeNameDialog == null && !string.IsNullOrEmpty(changeNameDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _changeNameDialog = gameConfig.GetUnityAssetById(changeNameDialog_id);
               }
            }
            return _changeNameDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset inventoryDialog
      {
         get
         {
            if(_inventoryDialog == null && !string.IsNullOrEmpty(inventoryDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _inventoryDialog = gameConfig.GetUnityAssetById(inventoryDialog_id);
               }
            }
            return _inventoryDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset troopUpgradedDialog
      {
         get
         {
            if(_troopUpgradedDialog == null && !string.IsNullOrEmpty(troopUpgradedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _troopUpgradedDialog = gameConfig.GetUnityAssetById(troopUpgradedDialog_id);
               }
            }
            return _troopUpgradedDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset blacksmithUpgradingContextImg
      {
         get
         {
            if(_blacksmithUpgradingContextImg == null && !string.IsNullOrEmpty(blacksmithUpgradingContextImg_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _blacksmithUpgradingContextImg = gameConfig.GetUnityAssetById(blacksmithUpgradingContextImg_id);
               }
            }
            return _blacksmithUpgradingContextImg;
         }
      }

      [JsonIgnore]
      public UnityAsset reportOffenceDialog
      {
         get
         {
            if(_reportOffenceDialog == null && !string.IsNullOrEmpty(reportOffenceDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _reportOffenceDialog = gameConfig.GetUnityAssetById(reportOffenceDialog_id);
               }
            }
            return _reportOffenceDialog;
         }
      }

      /// <summary>
      /// Key 83, the last single-id key before the kingdomLeagueIcons list at 84.
      /// </summary>
      [JsonIgnore]
      public UnityAsset removingOverlayUI
      {
         get
         {
            if(_removingOverlayUI == null && !string.IsNullOrEmpty(removingOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _removingOverlayUI = gameConfig.GetUnityAssetById(removingOverlayUI_id);
               }
            }
            return _removingOverlayUI;
         }
      }

      /// <summary>
      /// Batch getter for the league icons. The cache is checked only for null, so an empty id list
      /// still reaches GetUnityAssetsList once GameConfig exists.
      /// </summary>
      [JsonIgnore]
      public UnityAsset[] kingdomLeagueIcons
      {
         get
         {
            if(_kingdomLeagueIcons == null)
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  // Every id in kingdomLeagueIcons_id is passed at once; the order and length of
                  // the returned array are set by GetUnityAssetsList.
                  _kingdomLeagueIcons = gameConfig.GetUnityAssetsList(kingdomLeagueIcons_id);
               }
            }
            return _kingdomLeagueIcons;
         }
      }

      /// <summary>
      /// Key 85, first of six league dialog slots (85 to 90), each resolved and cached on its own.
      /// </summary>
      [JsonIgnore]
      public UnityAsset kingdomLeagueInactiveDialog
      {
         get
         {
            if(_kingdomLeagueInactiveDialog == null && !string.IsNullOrEmpty(kingdomLeagueInactiveDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeagueInactiveDialog = gameConfig.GetUnityAssetById(kingdomLeagueInactiveDialog_id);
               }
            }
            return _kingdomLeagueInactiveDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset kingdomLeagueWaitingDialog
      {
         get
         {
            if(_kingdomLeagueWaitingDialog == null && !string.IsNullOrEmpty(kingdomLeagueWaitingDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeagueWaitingDialog = gameConfig.GetUnityAssetById(kingdomLeagueWaitingDialog_id);
               }
            }
            return _kingdomLeagueWaitingDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset kingdomLeagueStartedDialog
      {
         get
         {
            if(_kingdomLeagueStartedDialog == null && !string.IsNullOrEmpty(kingdomLeagueStartedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeagueStartedDialog = gameConfig.GetUnityAssetById(kingdomLeagueStartedDialog_id);
               }
            }
            return _kingdomLeagueStartedDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset kingdomLeagueInprogressDialog
      {
         get
         {
            if(_kingdomLeagueInprogressDialog == null && !string.IsNullOrEmpty(kingdomLeagueInprogressDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeagueInprogressDialog = gameConfig.GetUnityAssetById(kingdomLeagueInprogressDialog_id);
               }
            }
            return _kingdomLeagueInprogressDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset kingdomLeagueEndedDialog
      {
         get
         {
            if(_kingdomLeagueEndedDialog == null && !string.IsNullOrEmpty(kingdomLeagueEndedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeagueEndedDialog = gameConfig.GetUnityAssetById(kingdomLeagueEndedDialog_id);
               }
            }
            return _kingdomLeagueEndedDialog;
         }
      }

      /// <summary>
      /// Key 90, last of the league dialog slots.
      /// </summary>
      [JsonIgnore]
      public UnityAsset kingdomLeaguePostDialog
      {
         get
         {
            if(_kingdomLeaguePostDialog == null && !string.IsNullOrEmpty(kingdomLeaguePostDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLeaguePostDialog = gameConfig.GetUnityAssetById(kingdomLeaguePostDialog_id);
               }
            }
            return _kingdomLeaguePostDialog;
         }
      }

      /// <summary>
      /// Key 91. Only the dialog is resolved here; resumeBattleActions, stored next to it, is an
      /// object array and needs no lookup.
      /// </summary>
      [JsonIgnore]
      public UnityAsset resumeBattleDialog
      {
         get
         {
            if(_resumeBattleDialog == null && !string.IsNullOrEmpty(resumeBattleDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _resumeBattleDialog = gameConfig.GetUnityAssetById(resumeBattleDialog_id);
               }
            }
            return _resumeBattleDialog;
         }
      }

      /// <summary>
      /// Key 94, the first key after the unused 93.
      /// </summary>
      [JsonIgnore]
      public UnityAsset diamondConfirmDialog
      {
         get
         {
            if(_diamondConfirmDialog == null && !string.IsNullOrEmpty(diamondConfirmDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _diamondConfirmDialog = gameConfig.GetUnityAssetById(diamondConfirmDialog_id);
               }
            }
            return _diamondConfirmDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset alliancePortalDialog
      {
         get
         {
            if(_alliancePortalDialog == null && !string.IsNullOrEmpty(alliancePortalDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _alliancePortalDialog = gameConfig.GetUnityAssetById(alliancePortalDialog_id);
               }
            }
            return _alliancePortalDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset donateTroopDialog
      {
         get
         {
            if(_donateTroopDialog == null && !string.IsNullOrEmpty(donateTroopDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _donateTroopDialog = gameConfig.GetUnityAssetById(donateTroopDialog_id);
               }
            }
            return _donateTroopDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset chatTroopRequest
      {
         get
         {
            if(_chatTroopRequest == null && !string.IsNullOrEmpty(chatTroopRequest_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _chatTroopRequest = gameConfig.GetUnityAssetById(chatTroopRequest_id);
               }
            }
            return _chatTroopRequest;
         }
      }

      /// <summary>
      /// Key 99, the first key after the unused 98.
      /// </summary>
      [JsonIgnore]
      public UnityAsset chatMessageButtonUI
      {
         get
         {
            if(_chatMessageButtonUI == null && !string.IsNullOrEmpty(chatMessageButtonUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _chatMessageButtonUI = gameConfig.GetUnityAssetById(chatMessageButtonUI_id);
               }
            }
            return _chatMessageButtonUI;
         }
      }

      [JsonIgnore]
      public UnityAsset chatMessageUI
      {
         get
         {
            if(_chatMessageUI == null && !string.IsNullOrEmpty(chatMessageUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _chatMessageUI = gameConfig.GetUnityAssetById(chatMessageUI_id);
               }
            }
            return _chatMessageUI;
         }
      }

      [JsonIgnore]
      public UnityAsset overlaySprite
      {
         get
         {
            if(_overlaySprite == null && !string.IsNullOrEmpty(overlaySprite_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _overlaySprite = gameConfig.GetUnityAssetById(overlaySprite_id);
               }
            }
            return _overlaySprite;
         }
      }

      [JsonIgnore]
      public UnityAsset newsFeedPrefab
      {
         get
         {
            if(_newsFeedPrefab == null && !string.IsNullOrEmpty(newsFeedPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _newsFeedPrefab = gameConfig.GetUnityAssetById(newsFeedPrefab_id);
               }
            }
            return _newsFeedPrefab;
         }
      }

      /// <summary>
      /// Key 103. questAvailableItem and questCompleteItem follow at keys 104 and 105, each with
      /// its own cache.
      /// </summary>
      [JsonIgnore]
      public UnityAsset questDialog
      {
         get
         {
            if(_questDialog == null && !string.IsNullOrEmpty(questDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _questDialog = gameConfig.GetUnityAssetById(questDialog_id);
               }
            }
            return _questDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset questAvailableItem
      {
         get
         {
            if(_questAvailableItem == null && !string.IsNullOrEmpty(questAvailableItem_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _questAvailableItem = gameConfig.GetUnityAssetById(questAvailableItem_id);
               }
            }
            return _questAvailableItem;
         }
      }

      [JsonIgnore]
      public UnityAsset questCompleteItem
      {
         get
         {
            if(_questCompleteItem == null && !string.IsNullOrEmpty(questCompleteItem_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _questCompleteItem = gameConfig.GetUnityAssetById(questCompleteItem_id);
               }
            }
            return _questCompleteItem;
         }
      }

      [JsonIgnore]
      public UnityAsset boostSelectorDialog
      {
         get
         {
            if(_boostSelectorDialog == null && !string.IsNullOrEmpty(boostSelectorDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _boostSelectorDialog = gameConfig.GetUnityAssetById(boostSelectorDialog_id);
               }
            }
            return _boostSelectorDialog;
         }
      }

      /// <summary>
      /// Key 108. Like every single-asset getter, a null or empty worldMapPrefab_id returns null
      /// without a lookup.
      /// </summary>
      [JsonIgnore]
      public UnityAsset worldMapPrefab
      {
         get
         {
            if(_worldMapPrefab == null && !string.IsNullOrEmpty(worldMapPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _worldMapPrefab = gameConfig.GetUnityAssetById(worldMapPrefab_id);
               }
            }
            return _worldMapPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset chatRequestJoinUI
      {
         get
         {
            if(_chatRequestJoinUI == null && !string.IsNullOrEmpty(chatRequestJoinUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _chatRequestJoinUI = gameConfig.GetUnityAssetById(chatRequestJoinUI_id);
               }
            }
            return _chatRequestJoinUI;
         }
      }

      [JsonIgnore]
      public UnityAsset tooltipOverlayPrefab
      {
         get
         {
            if(_tooltipOverlayPrefab == null && !string.IsNullOrEmpty(tooltipOverlayPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _tooltipOverlayPrefab = gameConfig.GetUnityAssetById(tooltipOverlayPrefab_id);
               }
            }
            return _tooltipOverlayPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset defaultTooltipPrefab
      {
         get
         {
            if(_defaultTooltipPrefab == null && !string.IsNullOrEmpty(defaultTooltipPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _defaultTooltipPrefab = gameConfig.GetUnityAssetById(defaultTooltipPrefab_id);
               }
            }
            return _defaultTooltipPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset troopDetailDialogPrefab
      {
         get
         {
            if(_troopDetailDialogPrefab == null && !string.IsNullOrEmpty(troopDetailDialogPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _troopDetailDialogPrefab = gameConfig.GetUnityAssetById(troopDetailDialogPrefab_id);
               }
            }
            return _troopDetailDialogPrefab;
         }
      }

      /// <summary>
      /// Resolves through GetRequirementById rather than GetUnityAssetById. Key 116.
      /// </summary>
      [JsonIgnore]
      public RequirementTemplate allianceButtonRequirement
      {
         get
         {
            if(_allianceButtonRequirement == null && !string.IsNullOrEmpty(allianceButtonRequirement_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  // The lookup result is stored as is; an unknown requirement id leaves the cache
                  // null, and the next read retries it.
                  _allianceButtonRequirement = gameConfig.GetRequirementById(allianceButtonRequirement_id);
               }
            }
            return _allianceButtonRequirement;
         }
      }

      /// <summary>
      /// Key 117, the second requirement slot, with the same lookup and caching as
      /// allianceButtonRequirement.
      /// </summary>
      [JsonIgnore]
      public RequirementTemplate showQuestRequirement
      {
         get
         {
            if(_showQuestRequirement == null && !string.IsNullOrEmpty(showQuestRequirement_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _showQuestRequirement = gameConfig.GetRequirementById(showQuestRequirement_id);
               }
            }
            return _showQuestRequirement;
         }
      }

      [JsonIgnore]
      public UnityAsset demonstrateDragPrefab
      {
         get
         {
            if(_demonstrateDragPrefab == null && !string.IsNullOrEmpty(demonstrateDragPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _demonstrateDragPrefab = gameConfig.GetUnityAssetById(demonstrateDragPrefab_id);
               }
            }
            return _demonstrateDragPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset profileConflictDialog
      {
         get
         {
            if(_profileConflictDialog == null && !string.IsNullOrEmpty(profileConflictDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _profileConflictDialog = gameConfig.GetUnityAssetById(profileConflictDialog_id);
               }
            }
            return _profileConflictDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset hubDialog
      {
         get
         {
            if(_hubDialog == null && !string.IsNullOrEmpty(hubDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _hubDialog = gameConfig.GetUnityAssetById(hubDialog_id);
               }
            }
            return _hubDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset settingsDialog
      {
         get
         {
            if(_settingsDialog == null && !string.IsNullOrEmpty(settingsDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _settingsDialog = gameConfig.GetUnityAssetById(settingsDialog_id);
               }
            }
            return _settingsDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset profileConflictConfirmDialog
      {
         get
         {
            if(_profileConflictConfirmDialog == null && !string.IsNullOrEmpty(profileConflictConfirmDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _profileConflictConfirmDialog = gameConfig.GetUnityAssetById(profileConflictConfirmDialog_id);
               }
            }
            return _profileConflictConfirmDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset chestDialog
      {
         get
         {
            if(_chestDialog == null && !string.IsNullOrEmpty(chestDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _chestDialog = gameConfig.GetUnityAssetById(chestDialog_id);
               }
            }
            return _chestDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset rewardDialog
      {
         get
         {
            if(_rewardDialog == null && !string.IsNullOrEmpty(rewardDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _rewardDialog = gameConfig.GetUnityAssetById(rewardDialog_id);
               }
            }
            return _rewardDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset troopUpgradeDialogPrefab
      {
         get
         {
            if(_troopUpgradeDialogPrefab == null && !string.IsNullOrEmpty(troopUpgradeDialogPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _troopUpgradeDialogPrefab = gameConfig.GetUnityAssetById(troopUpgradeDialogPrefab_id);
               }
            }
            return _troopUpgradeDialogPrefab;
         }
      }

      /// <summary>
      /// Key 126, first of three requirement dialogs (126 to 128) that resolve as plain assets, not
      /// as RequirementTemplate.
      /// </summary>
      [JsonIgnore]
      public UnityAsset defaultResourceRequirementDialog
      {
         get
         {
            if(_defaultResourceRequirementDialog == null && !string.IsNullOrEmpty(defaultResourceRequirementDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _defaultResourceRequirementDialog = gameConfig.GetUnityAssetById(defaultResourceRequirementDialog_id);
               }
            }
            return _defaultResourceRequirementDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset battleStoneRequirementDialog
      {
         get
         {
            if(_battleStoneRequirementDialog == null && !string.IsNullOrEmpty(battleStoneRequirementDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _battleStoneRequirementDialog = gameConfig.GetUnityAssetById(battleStoneRequirementDialog_id);
               }
            }
            return _battleStoneRequirementDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset imageResourceRequirementDialog
      {
         get
         {
            if(_imageResourceRequirementDialog == null && !string.IsNullOrEmpty(imageResourceRequirementDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _imageResourceRequirementDialog = gameConfig.GetUnityAssetById(imageResourceRequirementDialog_id);
               }
            }
            return _imageResourceRequirementDialog;
         }
      }

      /// <summary>
      /// First portrait getter. It calls GetScalingSpriteById, so the cache type is ScalingSprite
      /// rather than UnityAsset. Key 129.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite goldPortrait
      {
         get
         {
            if(_goldPortrait == null && !string.IsNullOrEmpty(goldPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  // A ScalingSprite lookup; an id that names only a plain asset gives whatever
                  // GetScalingSpriteById returns for it, and a null result is retried on the next
                  // read.
                  _goldPortrait = gameConfig.GetScalingSpriteById(goldPortrait_id);
               }
            }
            return _goldPortrait;
         }
      }

      [JsonIgnore]
      public ScalingSprite platinumPortrait
      {
         get
         {
            if(_platinumPortrait == null && !string.IsNullOrEmpty(platinumPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _platinumPortrait = gameConfig.GetScalingSpriteById(platinumPortrait_id);
               }
            }
            return _platinumPortrait;
         }
      }

      [JsonIgnore]
      public ScalingSprite premiumPortrait
      {
         get
         {
            if(_premiumPortrait == null && !string.IsNullOrEmpty(premiumPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _premiumPortrait = gameConfig.GetScalingSpriteById(premiumPortrait_id);
               }
            }
            return _premiumPortrait;
         }
      }

      /// <summary>
      /// Key 133; there is no portrait at key 132.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite stonesPortrait
      {
         get
         {
            if(_stonesPortrait == null && !string.IsNullOrEmpty(stonesPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _stonesPortrait = gameConfig.GetScalingSpriteById(stonesPortrait_id);
               }
            }
            return _stonesPortrait;
         }
      }

      /// <summary>
      /// Key 134, the last portrait in this first group; kingdomLockedDialog at key 135 goes back
      /// to asset lookups.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite loyaltyPortrait
      {
         get
         {
            if(_loyaltyPortrait == null && !string.IsNullOrEmpty(loyaltyPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _loyaltyPortrait = gameConfig.GetScalingSpriteById(loyaltyPortrait_id);
               }
            }
            return _loyaltyPortrait;
         }
      }

      [JsonIgnore]
      public UnityAsset kingdomLockedDialog
      {
         get
         {
            if(_kingdomLockedDialog == null && !string.IsNullOrEmpty(kingdomLockedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomLockedDialog = gameConfig.GetUnityAssetById(kingdomLockedDialog_id);
               }
            }
            return _kingdomLockedDialog;
         }
      }

      /// <summary>
      /// Key 136. Resolved the same way as the dialogs, through GetUnityAssetById.
      /// </summary>
      [JsonIgnore]
      public UnityAsset titleScreenTexture
      {
         get
         {
            if(_titleScreenTexture == null && !string.IsNullOrEmpty(titleScreenTexture_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titleScreenTexture = gameConfig.GetUnityAssetById(titleScreenTexture_id);
               }
            }
            return _titleScreenTexture;
         }
      }

      /// <summary>
      /// Key 137. rewardDialogsByType at key 140 follows the menu slots and has no getter, because
      /// it is stored as objects.
      /// </summary>
      [JsonIgnore]
      public UnityAsset enhanceTitanDialog
      {
         get
         {
            if(_enhanceTitanDialog == null && !string.IsNullOrEmpty(enhanceTitanDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _enhanceTitanDialog = gameConfig.GetUnityAssetById(enhanceTitanDialog_id);
               }
            }
            return _enhanceTitanDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset allianceProjectContextMenu
      {
         get
         {
            if(_allianceProjectContextMenu == null && !string.IsNullOrEmpty(allianceProjectContextMenu_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _allianceProjectContextMenu = gameConfig.GetUnityAssetById(allianceProjectContextMenu_id);
               }
            }
            return _allianceProjectContextMenu;
         }
      }

      [JsonIgnore]
      public UnityAsset allianceHubMenu
      {
         get
         {
            if(_allianceHubMenu == null && !string.IsNullOrEmpty(allianceHubMenu_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _allianceHubMenu = gameConfig.GetUnityAssetById(allianceHubMenu_id);
               }
            }
            return _allianceHubMenu;
         }
      }

      [JsonIgnore]
      public UnityAsset manaTargetOverlayUI
      {
         get
         {
            if(_manaTargetOverlayUI == null && !string.IsNullOrEmpty(manaTargetOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _manaTargetOverlayUI = gameConfig.GetUnityAssetById(manaTargetOverlayUI_id);
               }
            }
            return _manaTargetOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset titanEnhanceLevelUpDialog
      {
         get
         {
            if(_titanEnhanceLevelUpDialog == null && !string.IsNullOrEmpty(titanEnhanceLevelUpDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanEnhanceLevelUpDialog = gameConfig.GetUnityAssetById(titanEnhanceLevelUpDialog_id);
               }
            }
            return _titanEnhanceLevelUpDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset notificationsDialog
      {
         get
         {
            if(_notificationsDialog == null && !string.IsNullOrEmpty(notificationsDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _notificationsDialog = gameConfig.GetUnityAssetById(notificationsDialog_id);
               }
            }
            return _notificationsDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset allianceProjectCompleteDialog
      {
         get
         {
            if(_allianceProjectCompleteDialog == null && !string.IsNullOrEmpty(allianceProjectCompleteDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _allianceProjectCompleteDialog = gameConfig.GetUnityAssetById(allianceProjectCompleteDialog_id);
               }
            }
            return _allianceProjectCompleteDialog;
         }
      }

      /// <summary>
      /// Key 145. The next stored value, elementSpritesByType at key 146, is an object array with
      /// no lazy lookup.
      /// </summary>
      [JsonIgnore]
      public UnityAsset duplicateTitanDialog
      {
         get
         {
            if(_duplicateTitanDialog == null && !string.IsNullOrEmpty(duplicateTitanDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _duplicateTitanDialog = gameConfig.GetUnityAssetById(duplicateTitanDialog_id);
               }
            }
            return _duplicateTitanDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset upgradeOverlayUI
      {
         get
         {
            if(_upgradeOverlayUI == null && !string.IsNullOrEmpty(upgradeOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _upgradeOverlayUI = gameConfig.GetUnityAssetById(upgradeOverlayUI_id);
               }
            }
            return _upgradeOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset titanShrineOverlayUI
      {
         get
         {
            if(_titanShrineOverlayUI == null && !string.IsNullOrEmpty(titanShrineOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanShrineOverlayUI = gameConfig.GetUnityAssetById(titanShrineOverlayUI_id);
               }
            }
            return _titanShrineOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset titanCollectionDialog
      {
         get
         {
            if(_titanCollectionDialog == null && !string.IsNullOrEmpty(titanCollectionDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanCollectionDialog = gameConfig.GetUnityAssetById(titanCollectionDialog_id);
               }
            }
            return _titanCollectionDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset spellTooltip
      {
         get
         {
            if(_spellTooltip == null && !string.IsNullOrEmpty(spellTooltip_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _spellTooltip = gameConfig.GetUnityAssetById(spellTooltip_id);
               }
            }
            return _spellTooltip;
         }
      }

      [JsonIgnore]
      public UnityAsset titanManaSprite
      {
         get
         {
            if(_titanManaSprite == null && !string.IsNullOrEmpty(titanManaSprite_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanManaSprite = gameConfig.GetUnityAssetById(titanManaSprite_id);
               }
            }
            return _titanManaSprite;
         }
      }

      [JsonIgnore]
      public UnityAsset kingdomMapPrefab
      {
         get
         {
            if(_kingdomMapPrefab == null && !string.IsNullOrEmpty(kingdomMapPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomMapPrefab = gameConfig.GetUnityAssetById(kingdomMapPrefab_id);
               }
            }
            return _kingdomMapPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset statTooltipPrefab
      {
         get
         {
            if(_statTooltipPrefab == null && !string.IsNullOrEmpty(statTooltipPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _statTooltipPrefab = gameConfig.GetUnityAssetById(statTooltipPrefab_id);
               }
            }
            return _statTooltipPrefab;
         }
      }

      /// <summary>
      /// Key 154. chestContents at key 155 is a nested object and has no resolving property.
      /// </summary>
      [JsonIgnore]
      public UnityAsset kingdomRaidPrefab
      {
         get
         {
            if(_kingdomRaidPrefab == null && !string.IsNullOrEmpty(kingdomRaidPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _kingdomRaidPrefab = gameConfig.GetUnityAssetById(kingdomRaidPrefab_id);
               }
            }
            return _kingdomRaidPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset materialRewardDialog
      {
         get
         {
            if(_materialRewardDialog == null && !string.IsNullOrEmpty(materialRewardDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _materialRewardDialog = gameConfig.GetUnityAssetById(materialRewardDialog_id);
               }
            }
            return _materialRewardDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset deployManaOverlayUI
      {
         get
         {
            if(_deployManaOverlayUI == null && !string.IsNullOrEmpty(deployManaOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _deployManaOverlayUI = gameConfig.GetUnityAssetById(deployManaOverlayUI_id);
               }
            }
            return _deployManaOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset findAllianceDialog
      {
         get
         {
            if(_findAllianceDialog == null && !string.IsNullOrEmpty(findAllianceDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _findAllianceDialog = gameConfig.GetUnityAssetById(findAllianceDialog_id);
               }
            }
            return _findAllianceDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset selectAvatarDialog
      {
         get
         {
            if(_selectAvatarDialog == null && !string.IsNullOrEmpty(selectAvatarDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _selectAvatarDialog = gameConfig.GetUnityAssetById(selectAvatarDialog_id);
               }
            }
            return _selectAvatarDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset repairingOverlayUI
      {
         get
         {
            if(_repairingOverlayUI == null && !string.IsNullOrEmpty(repairingOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _repairingOverlayUI = gameConfig.GetUnityAssetById(repairingOverlayUI_id);
               }
            }
            return _repairingOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset defenceResultDialog
      {
         get
         {
            if(_defenceResultDialog == null && !string.IsNullOrEmpty(defenceResultDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _defenceResultDialog = gameConfig.GetUnityAssetById(defenceResultDialog_id);
               }
            }
            return _defenceResultDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset alliancePortalOverlay
      {
         get
         {
            if(_alliancePortalOverlay == null && !string.IsNullOrEmpty(alliancePortalOverlay_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _alliancePortalOverlay = gameConfig.GetUnityAssetById(alliancePortalOverlay_id);
               }
            }
            return _alliancePortalOverlay;
         }
      }

      /// <summary>
      /// Portrait lookup through GetScalingSpriteById under key 163, unlike the asset getters
      /// around it.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite donatedTroopsPortrait
      {
         get
         {
            if(_donatedTroopsPortrait == null && !string.IsNullOrEmpty(donatedTroopsPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _donatedTroopsPortrait = gameConfig.GetScalingSpriteById(donatedTroopsPortrait_id);
               }
            }
            return _donatedTroopsPortrait;
         }
      }

      [JsonIgnore]
      public UnityAsset faqCategoriesDialog
      {
         get
         {
            if(_faqCategoriesDialog == null && !string.IsNullOrEmpty(faqCategoriesDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _faqCategoriesDialog = gameConfig.GetUnityAssetById(faqCategoriesDialog_id);
               }
            }
            return _faqCategoriesDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset faqCategoryDialog
      {
         get
         {
            if(_faqCategoryDialog == null && !string.IsNullOrEmpty(faqCategoryDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _faqCategoryDialog = gameConfig.GetUnityAssetById(faqCategoryDialog_id);
               }
            }
            return _faqCategoryDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset redeemPromoCodeDialog
      {
         get
         {
            if(_redeemPromoCodeDialog == null && !string.IsNullOrEmpty(redeemPromoCodeDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _redeemPromoCodeDialog = gameConfig.GetUnityAssetById(redeemPromoCodeDialog_id);
               }
            }
            return _redeemPromoCodeDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset titanCollectionSingleTitanDialog
      {
         get
         {
            if(_titanCollectionSingleTitanDialog == null && !string.IsNullOrEmpty(titanCollectionSingleTitanDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanCollectionSingleTitanDialog = gameConfig.GetUnityAssetById(titanCollectionSingleTitanDialog_id);
               }
            }
            return _titanCollectionSingleTitanDialog;
         }
      }

      /// <summary>
      /// Key 168, a requirement resolved through GetRequirementById like the two earlier
      /// requirement slots.
      /// </summary>
      [JsonIgnore]
      public RequirementTemplate joinAllianceShowRequirement
      {
         get
         {
            if(_joinAllianceShowRequirement == null && !string.IsNullOrEmpty(joinAllianceShowRequirement_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _joinAllianceShowRequirement = gameConfig.GetRequirementById(joinAllianceShowRequirement_id);
               }
            }
            return _joinAllianceShowRequirement;
         }
      }

      [JsonIgnore]
      public UnityAsset obstacleOverlay
      {
         get
         {
            if(_obstacleOverlay == null && !string.IsNullOrEmpty(obstacleOverlay_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _obstacleOverlay = gameConfig.GetUnityAssetById(obstacleOverlay_id);
               }
            }
            return _obstacleOverlay;
         }
      }

      /// <summary>
      /// Key 170. A single font asset, resolved separately from the defaultUIFonts list at key 171.
      /// </summary>
      [JsonIgnore]
      public UnityAsset customJapanFont
      {
         get
         {
            if(_customJapanFont == null && !string.IsNullOrEmpty(customJapanFont_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _customJapanFont = gameConfig.GetUnityAssetById(customJapanFont_id);
               }
            }
            return _customJapanFont;
         }
      }

      /// <summary>
      /// Batch font lookup with no empty-id guard; a non-null result, even an empty one, stays
      /// cached.
      /// </summary>
      [JsonIgnore]
      public UnityAsset[] defaultUIFonts
      {
         get
         {
            if(_defaultUIFonts == null)
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  // All font ids are resolved in one GetUnityAssetsList call, in whatever order
                  // that method returns them.
                  _defaultUIFonts = gameConfig.GetUnityAssetsList(defaultUIFonts_id);
               }
            }
            return _defaultUIFonts;
         }
      }

      [JsonIgnore]
      public UnityAsset titanLevelsDialog
      {
         get
         {
            if(_titanLevelsDialog == null && !string.IsNullOrEmpty(titanLevelsDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanLevelsDialog = gameConfig.GetUnityAssetById(titanLevelsDialog_id);
               }
            }
            return _titanLevelsDialog;
         }
      }

      /// <summary>
      /// Key 173. Independent of customJapanFont at key 170, so either can be set without the
      /// other.
      /// </summary>
      [JsonIgnore]
      public UnityAsset customKoreanFont
      {
         get
         {
            if(_customKoreanFont == null && !string.IsNullOrEmpty(customKoreanFont_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _customKoreanFont = gameConfig.GetUnityAssetById(customKoreanFont_id);
               }
            }
            return _customKoreanFont;
         }
      }

      [JsonIgnore]
      public UnityAsset dailyRewardDialog
      {
         get
         {
            if(_dailyRewardDialog == null && !string.IsNullOrEmpty(dailyRewardDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _dailyRewardDialog = gameConfig.GetUnityAssetById(dailyRewardDialog_id);
               }
            }
            return _dailyRewardDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset titanRewardDialog
      {
         get
         {
            if(_titanRewardDialog == null && !string.IsNullOrEmpty(titanRewardDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanRewardDialog = gameConfig.GetUnityAssetById(titanRewardDialog_id);
               }
            }
            return _titanRewardDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset battleWinFX
      {
         get
         {
            if(_battleWinFX == null && !string.IsNullOrEmpty(battleWinFX_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _battleWinFX = gameConfig.GetUnityAssetById(battleWinFX_id);
               }
            }
            return _battleWinFX;
         }
      }

      [JsonIgnore]
      public UnityAsset battleLoseFX
      {
         get
         {
            if(_battleLoseFX == null && !string.IsNullOrEmpty(battleLoseFX_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _battleLoseFX = gameConfig.GetUnityAssetById(battleLoseFX_id);
               }
            }
            return _battleLoseFX;
         }
      }

      [JsonIgnore]
      public UnityAsset rewardSplashVFX
      {
         get
         {
            if(_rewardSplashVFX == null && !string.IsNullOrEmpty(rewardSplashVFX_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _rewardSplashVFX = gameConfig.GetUnityAssetById(rewardSplashVFX_id);
               }
            }
            return _rewardSplashVFX;
         }
      }

      /// <summary>
      /// Resolved with GetShopChestById under key 179; the cached value is a ShopChestItem, not a
      /// UnityAsset.
      /// </summary>
      [JsonIgnore]
      public ShopChestItem boostChest
      {
         get
         {
            if(_boostChest == null && !string.IsNullOrEmpty(boostChest_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _boostChest = gameConfig.GetShopChestById(boostChest_id);
               }
            }
            return _boostChest;
         }
      }

      [JsonIgnore]
      public UnityAsset dailyCampaignDialog
      {
         get
         {
            if(_dailyCampaignDialog == null && !string.IsNullOrEmpty(dailyCampaignDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _dailyCampaignDialog = gameConfig.GetUnityAssetById(dailyCampaignDialog_id);
               }
            }
            return _dailyCampaignDialog;
         }
      }

      /// <summary>
      /// Batch titan lookup through GetTitansList. Only a null cache triggers it, so an empty
      /// previewTitans_id still causes one call once GameConfig is available.
      /// </summary>
      [JsonIgnore]
      public TitanTemplate[] previewTitans
      {
         get
         {
            if(_previewTitans == null)
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _previewTitans = gameConfig.GetTitansList(previewTitans_id);
               }
            }
            return _previewTitans;
         }
      }

      [JsonIgnore]
      public UnityAsset boostRewardFrame
      {
         get
         {
            if(_boostRewardFrame == null && !string.IsNullOrEmpty(boostRewardFrame_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _boostRewardFrame = gameConfig.GetUnityAssetById(boostRewardFrame_id);
               }
            }
            return _boostRewardFrame;
         }
      }

      /// <summary>
      /// Resolved with GetClientChestById under key 186, a separate lookup from boostChest even
      /// though both hold chests.
      /// </summary>
      [JsonIgnore]
      public ClientChestTemplate boostClientChest
      {
         get
         {
            if(_boostClientChest == null && !string.IsNullOrEmpty(boostClientChest_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _boostClientChest = gameConfig.GetClientChestById(boostClientChest_id);
               }
            }
            return _boostClientChest;
         }
      }

      [JsonIgnore]
      public UnityAsset timeLimitedBundleShopItem
      {
         get
         {
            if(_timeLimitedBundleShopItem == null && !string.IsNullOrEmpty(timeLimitedBundleShopItem_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _timeLimitedBundleShopItem = gameConfig.GetUnityAssetById(timeLimitedBundleShopItem_id);
               }
            }
            return _timeLimitedBundleShopItem;
         }
      }

      /// <summary>
      /// ScalingSprite lookup under key 189. timeLimitedLargeSpriteDefault at key 194 uses the same
      /// lookup.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite timeLimitedBundleShopDefaultSprite
      {
         get
         {
            if(_timeLimitedBundleShopDefaultSprite == null && !string.IsNullOrEmpty(timeLimitedBundleShopDefaultSprite_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _timeLimitedBundleShopDefaultSprite = gameConfig.GetScalingSpriteById(timeLimitedBundleShopDefaultSprite_id);
               }
            }
            return _timeLimitedBundleShopDefaultSprite;
         }
      }

      [JsonIgnore]
      public UnityAsset timeLimitedBundleDialog
      {
         get
         {
            if(_timeLimitedBundleDialog == null && !string.IsNullOrEmpty(timeLimitedBundleDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _timeLimitedBundleDialog = gameConfig.GetUnityAssetById(timeLimitedBundleDialog_id);
               }
            }
            return _timeLimitedBundleDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset allianceProjectLevelsDialog
      {
         get
         {
            if(_allianceProjectLevelsDialog == null && !string.IsNullOrEmpty(allianceProjectLevelsDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _allianceProjectLevelsDialog = gameConfig.GetUnityAssetById(allianceProjectLevelsDialog_id);
               }
            }
            return _allianceProjectLevelsDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset tavernCollectDialog
      {
         get
         {
            if(_tavernCollectDialog == null && !string.IsNullOrEmpty(tavernCollectDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _tavernCollectDialog = gameConfig.GetUnityAssetById(tavernCollectDialog_id);
               }
            }
            return _tavernCollectDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset tavernConnectDialog
      {
         get
         {
            if(_tavernConnectDialog == null && !string.IsNullOrEmpty(tavernConnectDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _tavernConnectDialog = gameConfig.GetUnityAssetById(tavernConnectDialog_id);
               }
            }
            return _tavernConnectDialog;
         }
      }

      /// <summary>
      /// Key 194. Resolved as a ScalingSprite, like timeLimitedBundleShopDefaultSprite.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite timeLimitedLargeSpriteDefault
      {
         get
         {
            if(_timeLimitedLargeSpriteDefault == null && !string.IsNullOrEmpty(timeLimitedLargeSpriteDefault_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _timeLimitedLargeSpriteDefault = gameConfig.GetScalingSpriteById(timeLimitedLargeSpriteDefault_id);
               }
            }
            return _timeLimitedLargeSpriteDefault;
         }
      }

      [JsonIgnore]
      public UnityAsset tempAllianceProjectAlert
      {
         get
         {
            if(_tempAllianceProjectAlert == null && !string.IsNullOrEmpty(tempAllianceProjectAlert_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _tempAllianceProjectAlert = gameConfig.GetUnityAssetById(tempAllianceProjectAlert_id);
               }
            }
            return _tempAllianceProjectAlert;
         }
      }

      [JsonIgnore]
      public UnityAsset boostResourceIcon
      {
         get
         {
            if(_boostResourceIcon == null && !string.IsNullOrEmpty(boostResourceIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _boostResourceIcon = gameConfig.GetUnityAssetById(boostResourceIcon_id);
               }
            }
            return _boostResourceIcon;
         }
      }

      /// <summary>
      /// Key 197, the last single-id key before statueRarityInfos at 201.
      /// </summary>
      [JsonIgnore]
      public UnityAsset statueBrowseDialog
      {
         get
         {
            if(_statueBrowseDialog == null && !string.IsNullOrEmpty(statueBrowseDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _statueBrowseDialog = gameConfig.GetUnityAssetById(statueBrowseDialog_id);
               }
            }
            return _statueBrowseDialog;
         }
      }

      /// <summary>
      /// Key 202, the first id after statueRarityInfos.
      /// </summary>
      [JsonIgnore]
      public UnityAsset buildingResourceIcon
      {
         get
         {
            if(_buildingResourceIcon == null && !string.IsNullOrEmpty(buildingResourceIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _buildingResourceIcon = gameConfig.GetUnityAssetById(buildingResourceIcon_id);
               }
            }
            return _buildingResourceIcon;
         }
      }

      [JsonIgnore]
      public UnityAsset statueUpgradeDialog
      {
         get
         {
            if(_statueUpgradeDialog == null && !string.IsNullOrEmpty(statueUpgradeDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _statueUpgradeDialog = gameConfig.GetUnityAssetById(statueUpgradeDialog_id);
               }
            }
            return _statueUpgradeDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset titanResourceIcon
      {
         get
         {
            if(_titanResourceIcon == null && !string.IsNullOrEmpty(titanResourceIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanResourceIcon = gameConfig.GetUnityAssetById(titanResourceIcon_id);
               }
            }
            return _titanResourceIcon;
         }
      }

      [JsonIgnore]
      public UnityAsset statueIcon
      {
         get
         {
            if(_statueIcon == null && !string.IsNullOrEmpty(statueIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _statueIcon = gameConfig.GetUnityAssetById(statueIcon_id);
               }
            }
            return _statueIcon;
         }
      }

      [JsonIgnore]
      public UnityAsset totaliserDialog
      {
         get
         {
            if(_totaliserDialog == null && !string.IsNullOrEmpty(totaliserDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _totaliserDialog = gameConfig.GetUnityAssetById(totaliserDialog_id);
               }
            }
            return _totaliserDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset buyPointsDialog
      {
         get
         {
            if(_buyPointsDialog == null && !string.IsNullOrEmpty(buyPointsDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _buyPointsDialog = gameConfig.GetUnityAssetById(buyPointsDialog_id);
               }
            }
            return _buyPointsDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset spellTowerTargetOverlayUI
      {
         get
         {
            if(_spellTowerTargetOverlayUI == null && !string.IsNullOrEmpty(spellTowerTargetOverlayUI_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _spellTowerTargetOverlayUI = gameConfig.GetUnityAssetById(spellTowerTargetOverlayUI_id);
               }
            }
            return _spellTowerTargetOverlayUI;
         }
      }

      [JsonIgnore]
      public UnityAsset titanTrialsDialog
      {
         get
         {
            if(_titanTrialsDialog == null && !string.IsNullOrEmpty(titanTrialsDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanTrialsDialog = gameConfig.GetUnityAssetById(titanTrialsDialog_id);
               }
            }
            return _titanTrialsDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset titanTrialsDetailDialog
      {
         get
         {
            if(_titanTrialsDetailDialog == null && !string.IsNullOrEmpty(titanTrialsDetailDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _titanTrialsDetailDialog = gameConfig.GetUnityAssetById(titanTrialsDetailDialog_id);
               }
            }
            return _titanTrialsDetailDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset evolveTitanDialog
      {
         get
         {
            if(_evolveTitanDialog == null && !string.IsNullOrEmpty(evolveTitanDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _evolveTitanDialog = gameConfig.GetUnityAssetById(evolveTitanDialog_id);
               }
            }
            return _evolveTitanDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset nameChangeImage
      {
         get
         {
            if(_nameChangeImage == null && !string.IsNullOrEmpty(nameChangeImage_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _nameChangeImage = gameConfig.GetUnityAssetById(nameChangeImage_id);
               }
            }
            return _nameChangeImage;
         }
      }

      /// <summary>
      /// Portrait lookup with GetScalingSpriteById under key 213, the only portrait among the ids
      /// at keys 206 to 218 apart from the two mithril portraits at keys 219 and 220.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite honourPortrait
      {
         get
         {
            if(_honourPortrait == null && !string.IsNullOrEmpty(honourPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _honourPortrait = gameConfig.GetScalingSpriteById(honourPortrait_id);
               }
            }
            return _honourPortrait;
         }
      }

      [JsonIgnore]
      public UnityAsset mithrilIcon
      {
         get
         {
            if(_mithrilIcon == null && !string.IsNullOrEmpty(mithrilIcon_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilIcon = gameConfig.GetUnityAssetById(mithrilIcon_id);
               }
            }
            return _mithrilIcon;
         }
      }

      [JsonIgnore]
      public UnityAsset mithrilSelectDialog
      {
         get
         {
            if(_mithrilSelectDialog == null && !string.IsNullOrEmpty(mithrilSelectDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilSelectDialog = gameConfig.GetUnityAssetById(mithrilSelectDialog_id);
               }
            }
            return _mithrilSelectDialog;
         }
      }

      [JsonIgnore]
      public UnityAsset mithrilClearImage
      {
         get
         {
            if(_mithrilClearImage == null && !string.IsNullOrEmpty(mithrilClearImage_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilClearImage = gameConfig.GetUnityAssetById(mithrilClearImage_id);
               }
            }
            return _mithrilClearImage;
         }
      }

      [JsonIgnore]
      public UnityAsset mithrilInstalledOverlay
      {
         get
         {
            if(_mithrilInstalledOverlay == null && !string.IsNullOrEmpty(mithrilInstalledOverlay_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilInstalledOverlay = gameConfig.GetUnityAssetById(mithrilInstalledOverlay_id);
               }
            }
            return _mithrilInstalledOverlay;
         }
      }

      [JsonIgnore]
      public UnityAsset mithrilCollectionDialog
      {
         get
         {
            if(_mithrilCollectionDialog == null && !string.IsNullOrEmpty(mithrilCollectionDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilCollectionDialog = gameConfig.GetUnityAssetById(mithrilCollectionDialog_id);
               }
            }
            return _mithrilCollectionDialog;
         }
      }

      /// <summary>
      /// Key 219. mithrilResetTokenPortrait at key 220 uses the same sprite lookup with its own
      /// cache.
      /// </summary>
      [JsonIgnore]
      public ScalingSprite mithrilPortrait
      {
         get
         {
            if(_mithrilPortrait == null && !string.IsNullOrEmpty(mithrilPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilPortrait = gameConfig.GetScalingSpriteById(mithrilPortrait_id);
               }
            }
            return _mithrilPortrait;
         }
      }

      [JsonIgnore]
      public ScalingSprite mithrilResetTokenPortrait
      {
         get
         {
            if(_mithrilResetTokenPortrait == null && !string.IsNullOrEmpty(mithrilResetTokenPortrait_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _mithrilResetTokenPortrait = gameConfig.GetScalingSpriteById(mithrilResetTokenPortrait_id);
               }
            }
            return _mithrilResetTokenPortrait;
         }
      }

      /// <summary>
      /// Key 221. The remaining relic slots at 222 and 223 are plain asset lookups.
      /// </summary>
      [JsonIgnore]
      public UnityAsset relicWarRaidPrefab
      {
         get
         {
            if(_relicWarRaidPrefab == null && !string.IsNullOrEmpty(relicWarRaidPrefab_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _relicWarRaidPrefab = gameConfig.GetUnityAssetById(relicWarRaidPrefab_id);
               }
            }
            return _relicWarRaidPrefab;
         }
      }

      [JsonIgnore]
      public UnityAsset relicBiddingLostDialog
      {
         get
         {
            if(_relicBiddingLostDialog == null && !string.IsNullOrEmpty(relicBiddingLostDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _relicBiddingLostDialog = gameConfig.GetUnityAssetById(relicBiddingLostDialog_id);
               }
            }
            return _relicBiddingLostDialog;
         }
      }

      /// <summary>
      /// Key 223, the final property. Like the rest, it returns null while
      /// relicWarContestFinishedDialog_id is empty.
      /// </summary>
      [JsonIgnore]
      public UnityAsset relicWarContestFinishedDialog
      {
         get
         {
            if(_relicWarContestFinishedDialog == null && !string.IsNullOrEmpty(relicWarContestFinishedDialog_id))
            {
               GameConfig gameConfig = GetDb<GameConfig>();
               if(gameConfig!=null)
               {
                  _relicWarContestFinishedDialog = gameConfig.GetUnityAssetById(relicWarContestFinishedDialog_id);
               }
            }
            return _relicWarContestFinishedDialog;
         }
      }

      /// <summary>
      /// Handles one key per call, overwriting one field from the stream, so if a key appears twice
      /// the later value wins. The numbers must match those Write uses: a field written under 61u
      /// comes back only through case 61. Fields whose key never arrives keep their current value,
      /// so on a reused instance they are not reset to defaults.
      /// </summary>
      protected override void ReadKey(int _key, ProtoInput _input)
      {
         switch(_key)
         {
            // Key 2 is the lowest number handled here; any lower key falls to the default branch.
            case 2:
               // Replacing an id does not clear the cached asset behind it, so if goldIcon was
               // already resolved it keeps returning the old asset.
               goldIcon_id = _input.ReadString();
               break;
            case 3:
               platinumIcon_id = _input.ReadString();
               break;
            case 4:
               premiumIcon_id = _input.ReadString();
               break;
            case 5:
               honorIcon_id = _input.ReadString();
               break;
            case 6:
               stonesIcon_id = _input.ReadString();
               break;
            case 7:
               moraleIcon_id = _input.ReadString();
               break;
            // There is no case for key 8, so anything stored under it is skipped.
            case 9:
               honorGuardianIcon_id = _input.ReadString();
               break;
            case 10:
               resourceAnimation = _input.ReadFloat();
               break;
            case 11:
               goldBarColor = _input.ReadString();
               break;
            case 12:
               verifiedAllianceIcon_id = _input.ReadString();
               break;
            case 13:
               // ReadObject is given the target type and returns an object, which the cast narrows
               // to CanvasHudConfig.
               canvasHudConfig = (CanvasHudConfig) _input.ReadObject(typeof(CanvasHudConfig));
               break;
            case 14:
               // ReadStrings replaces the whole array. _guildHallRoles is left as it was, so roles
               // resolved before this read stay in use.
               guildHallRoles_id = _input.ReadStrings();
               break;
            case 15:
               throneRoomRoles_id = _input.ReadStrings();
               break;
            case 16:
               hideKeyboardInputPreview = _input.ReadBool();
               break;
            case 17:
               // Read under key 17; a stream written with the 0.6f default carries no key 17, and
               // this field then keeps its initializer.
               hideKeyboardInputAboveScreenRatio = _input.ReadFloat();
               break;
            // Keys 18 to 47 have no cases and are skipped, so the single-id fields resume at 48.
            case 48:
               arenaSeasonPointsIcon_id = _input.ReadString();
               break;
            case 49:
               floatingTooltipOverlay_id = _input.ReadString();
               break;
            case 50:
               harvestOverlayUI_id = _input.ReadString();
               break;
            case 51:
               harvestManaOverlayUI_id = _input.ReadString();
               break;
            case 52:
               underconstructionOverlayUI_id = _input.ReadString();
               break;
            // Keys 53 to 56 are skipped; onyxIcon_id is the next field at 57.
            case 57:
               onyxIcon_id = _input.ReadString();
               break;
            case 58:
               allianceMapPrefab_id = _input.ReadString();
               break;
            case 59:
               warMapPrefab_id = _input.ReadString();
               break;
            case 60:
               dailyPlatinumResultDialog_id = _input.ReadString();
               break;
            case 61:
               leaderboardDialog_id = _input.ReadString();
               break;
            case 62:
               singleLeaderboardDialog_id = _input.ReadString();
               break;
            case 63:
               flagSelectorUI_id = _input.ReadString();
               break;
            case 64:
               allianceInfoDialog_id = _input.ReadString();
               break;
            case 65:
               highlightArrow_id = _input.ReadString();
               break;
            case 66:
               warLeaderboard_id = _input.ReadString();
               break;
            case 67:
               messengerPanel_id = _input.ReadString();
               break;
            case 68:
               contestFinishedDialog_id = _input.ReadString();
               break;
            case 69:
               kingdomLeagueLeaderboard_id = _input.ReadString();
               break;
            case 70:
               leagueChangedDialog_id = _input.ReadString();
               break;
            case 71:
               searchAllianceDialog_id = _input.ReadString();
               break;
            case 72:
               contestPointsIcon_id = _input.ReadString();
               break;
            case 73:
               chargeBuildingOverlayUI_id = _input.ReadString();
               break;
            case 74:
               battleStoneUsedDialog_id = _input.ReadString();
               break;
            case 75:
               campaignMapPrefab_id = _input.ReadString();
               break;
            case 76:
               blacksmithOverlay_id = _input.ReadString();
               break;
            case 77:
               troopUpgradesDialog_id = _input.ReadString();
               break;
            case 78:
               changeNameDialog_id = _input.ReadString();
               break;
            case 79:
               inventoryDialog_id = _input.ReadString();
               break;
            case 80:
               troopUpgradedDialog_id = _input.ReadString();
               break;
            case 81:
               blacksmithUpgradingContextImg_id = _input.ReadString();
               break;
            case 82:
               reportOffenceDialog_id = _input.ReadString();
               break;
            case 83:
               removingOverlayUI_id = _input.ReadString();
               break;
            case 84:
               // The icon id list is replaced wholesale; an already resolved _kingdomLeagueIcons
               // is not refreshed.
               kingdomLeagueIcons_id = _input.ReadStrings();
               break;
            case 85:
               kingdomLeagueInactiveDialog_id = _input.ReadString();
               break;
            case 86:
               kingdomLeagueWaitingDialog_id = _input.ReadString();
               break;
            case 87:
               kingdomLeagueStartedDialog_id = _input.ReadString();
               break;
            case 88:
               kingdomLeagueInprogressDialog_id = _input.ReadString();
               break;
            case 89:
               kingdomLeagueEndedDialog_id = _input.ReadString();
               break;
            case 90:
               kingdomLeaguePostDialog_id = _input.ReadString();
               break;
            case 91:
               resumeBattleDialog_id = _input.ReadString();
               break;
            case 92:
               // Unlike the other object arrays, this passes BaseAction.ReadAndCreate, so element
               // construction is handed to BaseAction instead of a plain typeof-based read.
               resumeBattleActions = (BaseAction[]) _input.ReadObjects(typeof(BaseAction), BaseAction.ReadAndCreate);
               break;
            // Key 93 has no case; diamondConfirmDialog_id resumes at 94.
            case 94:
               diamondConfirmDialog_id = _input.ReadString();
               break;
            case 95:
               alliancePortalDialog_id = _input.ReadString();
               break;
            case 96:
               donateTroopDialog_id = _input.ReadString();
               break;
            case 97:
               chatTroopRequest_id = _input.ReadString();
               break;
            // Key 98 is skipped; the chat UI ids resume at 99.
            case 99:
               chatMessageButtonUI_id = _input.ReadString();
               break;
            case 100:
               chatMessageUI_id = _input.ReadString();
               break;
            case 101:
               overlaySprite_id = _input.ReadString();
               break;
            case 102:
               newsFeedPrefab_id = _input.ReadString();
               break;
            case 103:
               questDialog_id = _input.ReadString();
               break;
            case 104:
               questAvailableItem_id = _input.ReadString();
               break;
            case 105:
               questCompleteItem_id = _input.ReadString();
               break;
            case 106:
               // ReadIntZ pairs with the WriteZ used for this field in Write. Reading it with a
               // different int reader would misread the value.
               suggestedQuestsPerCategory = _input.ReadIntZ();
               break;
            case 107:
               boostSelectorDialog_id = _input.ReadString();
               break;
            case 108:
               worldMapPrefab_id = _input.ReadString();
               break;
            case 109:
               chatRequestJoinUI_id = _input.ReadString();
               break;
            case 110:
               tooltipOverlayPrefab_id = _input.ReadString();
               break;
            case 111:
               maximumSuggestedQuests = _input.ReadIntZ();
               break;
            case 112:
               questNotificationDelay = _input.ReadFloat();
               break;
            case 113:
               defaultTooltipPrefab_id = _input.ReadString();
               break;
            case 114:
               troopDetailDialogPrefab_id = _input.ReadString();
               break;
            case 115:
               // ReadObjects with only a type and no factory, the same form used for keys 140, 146
               // and 201.
               statRangeNames = (StatRangeName[]) _input.ReadObjects(typeof(StatRangeName));
               break;
            case 116:
               allianceButtonRequirement_id = _input.ReadString();
               break;
            case 117:
               showQuestRequirement_id = _input.ReadString();
               break;
            case 118:
               demonstrateDragPrefab_id = _input.ReadString();
               break;
            case 119:
               profileConflictDialog_id = _input.ReadString();
               break;
            case 120:
               hubDialog_id = _input.ReadString();
               break;
            case 121:
               settingsDialog_id = _input.ReadString();
               break;
            case 122:
               profileConflictConfirmDialog_id = _input.ReadString();
               break;
            case 123:
               chestDialog_id = _input.ReadString();
               break;
            case 124:
               rewardDialog_id = _input.ReadString();
               break;
            case 125:
               troopUpgradeDialogPrefab_id = _input.ReadString();
               break;
            case 126:
               defaultResourceRequirementDialog_id = _input.ReadString();
               break;
            case 127:
               battleStoneRequirementDialog_id = _input.ReadString();
               break;
            case 128:
               imageResourceRequirementDialog_id = _input.ReadString();
               break;
            case 129:
               goldPortrait_id = _input.ReadString();
               break;
            case 130:
               platinumPortrait_id = _input.ReadString();
               break;
            case 131:
               premiumPortrait_id = _input.ReadString();
               break;
            // Key 132 has no case; stonesPortrait_id is at 133.
            case 133:
               stonesPortrait_id = _input.ReadString();
               break;
            case 134:
               loyaltyPortrait_id = _input.ReadString();
               break;
            case 135:
               kingdomLockedDialog_id = _input.ReadString();
               break;
            case 136:
               titleScreenTexture_id = _input.ReadString();
               break;
            case 137:
               enhanceTitanDialog_id = _input.ReadString();
               break;
            case 138:
               allianceProjectContextMenu_id = _input.ReadString();
               break;
            case 139:
               allianceHubMenu_id = _input.ReadString();
               break;
            case 140:
               rewardDialogsByType = (RewardDialogByType[]) _input.ReadObjects(typeof(RewardDialogByType));
               break;
            case 141:
               manaTargetOverlayUI_id = _input.ReadString();
               break;
            case 142:
               titanEnhanceLevelUpDialog_id = _input.ReadString();
               break;
            case 143:
               notificationsDialog_id = _input.ReadString();
               break;
            case 144:
               allianceProjectCompleteDialog_id = _input.ReadString();
               break;
            case 145:
               duplicateTitanDialog_id = _input.ReadString();
               break;
            case 146:
               elementSpritesByType = (ElementSpriteByType[]) _input.ReadObjects(typeof(ElementSpriteByType));
               break;
            case 147:
               upgradeOverlayUI_id = _input.ReadString();
               break;
            case 148:
               titanShrineOverlayUI_id = _input.ReadString();
               break;
            case 149:
               titanCollectionDialog_id = _input.ReadString();
               break;
            case 150:
               spellTooltip_id = _input.ReadString();
               break;
            case 151:
               titanManaSprite_id = _input.ReadString();
               break;
            case 152:
               kingdomMapPrefab_id = _input.ReadString();
               break;
            case 153:
               statTooltipPrefab_id = _input.ReadString();
               break;
            case 154:
               kingdomRaidPrefab_id = _input.ReadString();
               break;
            case 155:
               // ReadObject with typeof(ChestContentConfig), the same single-object pattern as
               // canvasHudConfig at key 13.
               chestContents = (ChestContentConfig) _input.ReadObject(typeof(ChestContentConfig));
               break;
            case 156:
               materialRewardDialog_id = _input.ReadString();
               break;
            case 157:
               deployManaOverlayUI_id = _input.ReadString();
               break;
            case 158:
               findAllianceDialog_id = _input.ReadString();
               break;
            case 159:
               selectAvatarDialog_id = _input.ReadString();
               break;
            case 160:
               repairingOverlayUI_id = _input.ReadString();
               break;
            case 161:
               defenceResultDialog_id = _input.ReadString();
               break;
            case 162:
               alliancePortalOverlay_id = _input.ReadString();
               break;
            case 163:
               donatedTroopsPortrait_id = _input.ReadString();
               break;
            case 164:
               faqCategoriesDialog_id = _input.ReadString();
               break;
            case 165:
               faqCategoryDialog_id = _input.ReadString();
               break;
            case 166:
               redeemPromoCodeDialog_id = _input.ReadString();
               break;
            case 167:
               titanCollectionSingleTitanDialog_id = _input.ReadString();
               break;
            case 168:
               joinAllianceShowRequirement_id = _input.ReadString();
               break;
            case 169:
               obstacleOverlay_id = _input.ReadString();
               break;
            case 170:
               customJapanFont_id = _input.ReadString();
               break;
            case 171:
               // The font id list is replaced; an already cached _defaultUIFonts keeps the old
               // fonts.
               defaultUIFonts_id = _input.ReadStrings();
               break;
            case 172:
               titanLevelsDialog_id = _input.ReadString();
               break;
            case 173:
               customKoreanFont_id = _input.ReadString();
               break;
            case 174:
               dailyRewardDialog_id = _input.ReadString();
               break;
            case 175:
               titanRewardDialog_id = _input.ReadString();
               break;
            case 176:
               battleWinFX_id = _input.ReadString();
               break;
            case 177:
               battleLoseFX_id = _input.ReadString();
               break;
            case 178:
               rewardSplashVFX_id = _input.ReadString();
               break;
            case 179:
               boostChest_id = _input.ReadString();
               break;
            case 180:
               dailyCampaignDialog_id = _input.ReadString();
               break;
            case 181:
               // Replaces the titan id list; _previewTitans is not reset, so a previously resolved
               // list remains.
               previewTitans_id = _input.ReadStrings();
               break;
            case 182:
               boostRewardFrame_id = _input.ReadString();
               break;
            case 183:
               newsFeedButtonRotateTime = _input.ReadFloat();
               break;
            case 184:
               chatRotatorRotateTime = _input.ReadFloat();
               break;
            case 185:
               chatRotatorMinLevelForRotate = _input.ReadIntZ();
               break;
            case 186:
               boostClientChest_id = _input.ReadString();
               break;
            case 187:
               // ReadIntZ again; when key 187 is absent, the field stays at its initializer of 20.
               timeLimitedBundleHUDRefreshTime = _input.ReadIntZ();
               break;
            case 188:
               timeLimitedBundleShopItem_id = _input.ReadString();
               break;
            case 189:
               timeLimitedBundleShopDefaultSprite_id = _input.ReadString();
               break;
            case 190:
               timeLimitedBundleDialog_id = _input.ReadString();
               break;
            case 191:
               allianceProjectLevelsDialog_id = _input.ReadString();
               break;
            case 192:
               tavernCollectDialog_id = _input.ReadString();
               break;
            case 193:
               tavernConnectDialog_id = _input.ReadString();
               break;
            case 194:
               timeLimitedLargeSpriteDefault_id = _input.ReadString();
               break;
            case 195:
               tempAllianceProjectAlert_id = _input.ReadString();
               break;
            case 196:
               boostResourceIcon_id = _input.ReadString();
               break;
            case 197:
               statueBrowseDialog_id = _input.ReadString();
               break;
            // Keys 198 to 200 are skipped; statueRarityInfos is read from 201.
            case 201:
               statueRarityInfos = (StatueRarityInfo[]) _input.ReadObjects(typeof(StatueRarityInfo));
               break;
            case 202:
               buildingResourceIcon_id = _input.ReadString();
               break;
            case 203:
               statueUpgradeDialog_id = _input.ReadString();
               break;
            case 204:
               titanResourceIcon_id = _input.ReadString();
               break;
            case 205:
               statueIcon_id = _input.ReadString();
               break;
            case 206:
               totaliserDialog_id = _input.ReadString();
               break;
            case 207:
               buyPointsDialog_id = _input.ReadString();
               break;
            case 208:
               spellTowerTargetOverlayUI_id = _input.ReadString();
               break;
            case 209:
               titanTrialsDialog_id = _input.ReadString();
               break;
            case 210:
               titanTrialsDetailDialog_id = _input.ReadString();
               break;
            case 211:
               evolveTitanDialog_id = _input.ReadString();
               break;
            case 212:
               nameChangeImage_id = _input.ReadString();
               break;
            case 213:
               honourPortrait_id = _input.ReadString();
               break;
            case 214:
               mithrilIcon_id = _input.ReadString();
               break;
            case 215:
               mithrilSelectDialog_id = _input.ReadString();
               break;
            case 216:
               mithrilClearImage_id = _input.ReadString();
               break;
            case 217:
               mithrilInstalledOverlay_id = _input.ReadString();
               break;
            case 218:
               mithrilCollectionDialog_id = _input.ReadString();
               break;
            case 219:
               mithrilPortrait_id = _input.ReadString();
               break;
            case 220:
               mithrilResetTokenPortrait_id = _input.ReadString();
               break;
            case 221:
               relicWarRaidPrefab_id = _input.ReadString();
               break;
            case 222:
               relicBiddingLostDialog_id = _input.ReadString();
               break;
            case 223:
               // Key 223 is the highest handled; anything above it reaches the default branch.
               relicWarContestFinishedDialog_id = _input.ReadString();
               break;
            // Unknown keys are consumed with Skip instead of stored, so the stream can carry keys
            // this class does not handle without breaking the reads that follow.
            default:
               _input.Skip();
               break;
         }
      }

      /// <summary>
      /// Emits fields in increasing key order, each under the key that ReadKey expects. Values
      /// equal to their defaults are left out: empty or null ids, 0.0f, 0, 1, 3, 2.0f, 20 and 0.6f
      /// where those are the initializers, false, and null objects. The five string-id arrays are
      /// written without any test. Only the _id fields and plain values are written, never the
      /// resolved caches.
      /// </summary>
      public override void Write(ProtoOutput _output)
      {
         // IsNullOrEmpty also covers a null id, for example one set to null from JSON, which is
         // then left out instead of being passed to Write.
         if(!string.IsNullOrEmpty(goldIcon_id))
         {
            _output.Write(2u, goldIcon_id);
         }
         if(!string.IsNullOrEmpty(platinumIcon_id))
         {
            _output.Write(3u, platinumIcon_id);
         }
         if(!string.IsNullOrEmpty(premiumIcon_id))
         {
            _output.Write(4u, premiumIcon_id);
         }
         if(!string.IsNullOrEmpty(honorIcon_id))
         {
            _output.Write(5u, honorIcon_id);
         }
         if(!string.IsNullOrEmpty(stonesIcon_id))
         {
            _output.Write(6u, stonesIcon_id);
         }
         if(!string.IsNullOrEmpty(moraleIcon_id))
         {
            _output.Write(7u, moraleIcon_id);
         }
         if(!string.IsNullOrEmpty(honorGuardianIcon_id))
         {
            _output.Write(9u, honorGuardianIcon_id);
         }
         // Exact float comparison: 0.0f and -0.0f are both skipped, while even a tiny value such
         // as 0.001f is written.
         if(resourceAnimation != 0.0f)
         {
            _output.Write(10u, resourceAnimation);
         }
         if(!string.IsNullOrEmpty(goldBarColor))
         {
            _output.Write(11u, goldBarColor);
         }
         if(!string.IsNullOrEmpty(verifiedAllianceIcon_id))
         {
            _output.Write(12u, verifiedAllianceIcon_id);
         }
         if(canvasHudConfig != null)
         {
            _output.Write(13u, canvasHudConfig);
         }
         // Written with no null or empty test, unlike the single ids. An empty array still reaches
         // _output.Write, and what that produces is up to ProtoOutput.
         _output.Write(14u, guildHallRoles_id);
         _output.Write(15u, throneRoomRoles_id);
         // Only true is written, which matches ReadKey leaving the initializer's false in place
         // when key 16 is missing.
         if(hideKeyboardInputPreview)
         {
            _output.Write(16u, hideKeyboardInputPreview);
         }
         // Uses the same 0.6f literal as the initializer and the DefaultValue attribute. Changing
         // only one of them would make a saved default reload differently.
         if(hideKeyboardInputAboveScreenRatio != 0.6f)
         {
            _output.Write(17u, hideKeyboardInputAboveScreenRatio);
         }
         if(!string.IsNullOrEmpty(arenaSeasonPointsIcon_id))
         {
            _output.Write(48u, arenaSeasonPointsIcon_id);
         }
         if(!string.IsNullOrEmpty(floatingTooltipOverlay_id))
         {
            _output.Write(49u, floatingTooltipOverlay_id);
         }
         if(!string.IsNullOrEmpty(harvestOverlayUI_id))
         {
            _output.Write(50u, harvestOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(harvestManaOverlayUI_id))
         {
            _output.Write(51u, harvestManaOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(underconstructionOverlayUI_id))
         {
            _output.Write(52u, underconstructionOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(onyxIcon_id))
         {
            _output.Write(57u, onyxIcon_id);
         }
         if(!string.IsNullOrEmpty(allianceMapPrefab_id))
         {
            _output.Write(58u, allianceMapPrefab_id);
         }
         if(!string.IsNullOrEmpty(warMapPrefab_id))
         {
            _output.Write(59u, warMapPrefab_id);
         }
         if(!string.IsNullOrEmpty(dailyPlatinumResultDialog_id))
         {
            _output.Write(60u, dailyPlatinumResultDialog_id);
         }
         if(!string.IsNullOrEmpty(leaderboardDialog_id))
         {
            _output.Write(61u, leaderboardDialog_id);
         }
         if(!string.IsNullOrEmpty(singleLeaderboardDialog_id))
         {
            _output.Write(62u, singleLeaderboardDialog_id);
         }
         if(!string.IsNullOrEmpty(flagSelectorUI_id))
         {
            _output.Write(63u, flagSelectorUI_id);
         }
         if(!string.IsNullOrEmpty(allianceInfoDialog_id))
         {
            _output.Write(64u, allianceInfoDialog_id);
         }
         if(!string.IsNullOrEmpty(highlightArrow_id))
         {
            _output.Write(65u, highlightArrow_id);
         }
         if(!string.IsNullOrEmpty(warLeaderboard_id))
         {
            _output.Write(66u, warLeaderboard_id);
         }
         if(!string.IsNullOrEmpty(messengerPanel_id))
         {
            _output.Write(67u, messengerPanel_id);
         }
         if(!string.IsNullOrEmpty(contestFinishedDialog_id))
         {
            _output.Write(68u, contestFinishedDialog_id);
         }
         if(!string.IsNullOrEmpty(kingdomLeagueLeaderboard_id))
         {
            _output.Write(69u, kingdomLeagueLeaderboard_id);
         }
         if(!string.IsNullOrEmpty(leagueChangedDialog_id))
         {
            _output.Write(70u, leagueChangedDialog_id);
         }
         if(!string.IsNullOrEmpty(searchAllianceDialog_id))
         {
            _output.Write(71u, searchAllianceDialog_id);
         }
         if(!string.IsNullOrEmpty(contestPointsIcon_id))
         {
            _output.Write(72u, contestPointsIcon_id);
         }
         if(!string.IsNullOrEmpty(chargeBuildingOverlayUI_id))
         {
            _output.Write(73u, chargeBuildingOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(battleStoneUsedDialog_id))
         {
            _output.Write(74u, battleStoneUsedDialog_id);
         }
         if(!string.IsNullOrEmpty(campaignMapPrefab_id))
         {
            _output.Write(75u, campaignMapPrefab_id);
         }
         if(!string.IsNullOrEmpty(blacksmithOverlay_id))
         {
            _output.Write(76u, blacksmithOverlay_id);
         }
         if(!string.IsNullOrEmpty(troopUpgradesDialog_id))
         {
            _output.Write(77u, troopUpgradesDialog_id);
         }
         if(!string.IsNullOrEmpty(changeNameDialog_id))
         {
            _output.Write(78u, changeNameDialog_id);
         }
         if(!string.IsNullOrEmpty(inventoryDialog_id))
         {
            _output.Write(79u, inventoryDialog_id);
         }
         if(!string.IsNullOrEmpty(troopUpgradedDialog_id))
         {
            _output.Write(80u, troopUpgradedDialog_id);
         }
         if(!string.IsNullOrEmpty(blacksmithUpgradingContextImg_id))
         {
            _output.Write(81u, blacksmithUpgradingContextImg_id);
         }
         if(!string.IsNullOrEmpty(reportOffenceDialog_id))
         {
            _output.Write(82u, reportOffenceDialog_id);
         }
         if(!string.IsNullOrEmpty(removingOverlayUI_id))
         {
            _output.Write(83u, removingOverlayUI_id);
         }
         // The second of the unconditional array writes, key 84, placed between the single ids at
         // 83 and 85.
         _output.Write(84u, kingdomLeagueIcons_id);
         if(!string.IsNullOrEmpty(kingdomLeagueInactiveDialog_id))
         {
            _output.Write(85u, kingdomLeagueInactiveDialog_id);
         }
         if(!string.IsNullOrEmpty(kingdomLeagueWaitingDialog_id))
         {
            _output.Write(86u, kingdomLeagueWaitingDialog_id);
         }
         if(!string.IsNullOrEmpty(kingdomLeagueStartedDialog_id))
         {
            _output.Write(87u, kingdomLeagueStartedDialog_id);
         }
         if(!string.IsNullOrEmpty(kingdomLeagueInprogressDialog_id))
         {
            _output.Write(88u, kingdomLeagueInprogressDialog_id);
         }
         if(!string.IsNullOrEmpty(kingdomLeagueEndedDialog_id))
         {
            _output.Write(89u, kingdomLeagueEndedDialog_id);
         }
         if(!string.IsNullOrEmpty(kingdomLeaguePostDialog_id))
         {
            _output.Write(90u, kingdomLeaguePostDialog_id);
         }
         if(!string.IsNullOrEmpty(resumeBattleDialog_id))
         {
            _output.Write(91u, resumeBattleDialog_id);
         }
         // A null check only, so the initial empty array is still written, unlike the string ids,
         // which are skipped when empty.
         if(resumeBattleActions != null)
         {
            _output.Write(92u, resumeBattleActions);
         }
         if(!string.IsNullOrEmpty(diamondConfirmDialog_id))
         {
            _output.Write(94u, diamondConfirmDialog_id);
         }
         if(!string.IsNullOrEmpty(alliancePortalDialog_id))
         {
            _output.Write(95u, alliancePortalDialog_id);
         }
         if(!string.IsNullOrEmpty(donateTroopDialog_id))
         {
            _output.Write(96u, donateTroopDialog_id);
         }
         if(!string.IsNullOrEmpty(chatTroopRequest_id))
         {
            _output.Write(97u, chatTroopRequest_id);
         }
         if(!string.IsNullOrEmpty(chatMessageButtonUI_id))
         {
            _output.Write(99u, chatMessageButtonUI_id);
         }
         if(!string.IsNullOrEmpty(chatMessageUI_id))
         {
            _output.Write(100u, chatMessageUI_id);
         }
         if(!string.IsNullOrEmpty(overlaySprite_id))
         {
            _output.Write(101u, overlaySprite_id);
         }
         if(!string.IsNullOrEmpty(newsFeedPrefab_id))
         {
            _output.Write(102u, newsFeedPrefab_id);
         }
         if(!string.IsNullOrEmpty(questDialog_id))
         {
            _output.Write(103u, questDialog_id);
         }
         if(!string.IsNullOrEmpty(questAvailableItem_id))
         {
            _output.Write(104u, questAvailableItem_id);
         }
         if(!string.IsNullOrEmpty(questCompleteItem_id))
         {
            _output.Write(105u, questCompleteItem_id);
         }
         // WriteZ is used for every int field here (keys 106, 111, 185 and 187); ReadKey reads
         // each back with ReadIntZ.
         if(suggestedQuestsPerCategory != 1)
         {
            _output.WriteZ(106u, suggestedQuestsPerCategory);
         }
         if(!string.IsNullOrEmpty(boostSelectorDialog_id))
         {
            _output.Write(107u, boostSelectorDialog_id);
         }
         if(!string.IsNullOrEmpty(worldMapPrefab_id))
         {
            _output.Write(108u, worldMapPrefab_id);
         }
         if(!string.IsNullOrEmpty(chatRequestJoinUI_id))
         {
            _output.Write(109u, chatRequestJoinUI_id);
         }
         if(!string.IsNullOrEmpty(tooltipOverlayPrefab_id))
         {
            _output.Write(110u, tooltipOverlayPrefab_id);
         }
         // Skipped only at 3. A value of 0 is written, because 0 is not this field's default.
         if(maximumSuggestedQuests != 3)
         {
            _output.WriteZ(111u, maximumSuggestedQuests);
         }
         // Exact comparison with 2.0f, matching the initializer; 2.0f itself is not written.
         if(questNotificationDelay != 2.0f)
         {
            _output.Write(112u, questNotificationDelay);
         }
         if(!string.IsNullOrEmpty(defaultTooltipPrefab_id))
         {
            _output.Write(113u, defaultTooltipPrefab_id);
         }
         if(!string.IsNullOrEmpty(troopDetailDialogPrefab_id))
         {
            _output.Write(114u, troopDetailDialogPrefab_id);
         }
         // Written when non-null, including the empty initial array, like the other object arrays
         // at keys 140, 146 and 201.
         if(statRangeNames != null)
         {
            _output.Write(115u, statRangeNames);
         }
         if(!string.IsNullOrEmpty(allianceButtonRequirement_id))
         {
            _output.Write(116u, allianceButtonRequirement_id);
         }
         if(!string.IsNullOrEmpty(showQuestRequirement_id))
         {
            _output.Write(117u, showQuestRequirement_id);
         }
         if(!string.IsNullOrEmpty(demonstrateDragPrefab_id))
         {
            _output.Write(118u, demonstrateDragPrefab_id);
         }
         if(!string.IsNullOrEmpty(profileConflictDialog_id))
         {
            _output.Write(119u, profileConflictDialog_id);
         }
         if(!string.IsNullOrEmpty(hubDialog_id))
         {
            _output.Write(120u, hubDialog_id);
         }
         if(!string.IsNullOrEmpty(settingsDialog_id))
         {
            _output.Write(121u, settingsDialog_id);
         }
         if(!string.IsNullOrEmpty(profileConflictConfirmDialog_id))
         {
            _output.Write(122u, profileConflictConfirmDialog_id);
         }
         if(!string.IsNullOrEmpty(chestDialog_id))
         {
            _output.Write(123u, chestDialog_id);
         }
         if(!string.IsNullOrEmpty(rewardDialog_id))
         {
            _output.Write(124u, rewardDialog_id);
         }
         if(!string.IsNullOrEmpty(troopUpgradeDialogPrefab_id))
         {
            _output.Write(125u, troopUpgradeDialogPrefab_id);
         }
         if(!string.IsNullOrEmpty(defaultResourceRequirementDialog_id))
         {
            _output.Write(126u, defaultResourceRequirementDialog_id);
         }
         if(!string.IsNullOrEmpty(battleStoneRequirementDialog_id))
         {
            _output.Write(127u, battleStoneRequirementDialog_id);
         }
         if(!string.IsNullOrEmpty(imageResourceRequirementDialog_id))
         {
            _output.Write(128u, imageResourceRequirementDialog_id);
         }
         if(!string.IsNullOrEmpty(goldPortrait_id))
         {
            _output.Write(129u, goldPortrait_id);
         }
         if(!string.IsNullOrEmpty(platinumPortrait_id))
         {
            _output.Write(130u, platinumPortrait_id);
         }
         if(!string.IsNullOrEmpty(premiumPortrait_id))
         {
            _output.Write(131u, premiumPortrait_id);
         }
         if(!string.IsNullOrEmpty(stonesPortrait_id))
         {
            _output.Write(133u, stonesPortrait_id);
         }
         if(!string.IsNullOrEmpty(loyaltyPortrait_id))
         {
            _output.Write(134u, loyaltyPortrait_id);
         }
         if(!string.IsNullOrEmpty(kingdomLockedDialog_id))
         {
            _output.Write(135u, kingdomLockedDialog_id);
         }
         if(!string.IsNullOrEmpty(titleScreenTexture_id))
         {
            _output.Write(136u, titleScreenTexture_id);
         }
         if(!string.IsNullOrEmpty(enhanceTitanDialog_id))
         {
            _output.Write(137u, enhanceTitanDialog_id);
         }
         if(!string.IsNullOrEmpty(allianceProjectContextMenu_id))
         {
            _output.Write(138u, allianceProjectContextMenu_id);
         }
         if(!string.IsNullOrEmpty(allianceHubMenu_id))
         {
            _output.Write(139u, allianceHubMenu_id);
         }
         // Same non-null rule as statRangeNames, under key 140.
         if(rewardDialogsByType != null)
         {
            _output.Write(140u, rewardDialogsByType);
         }
         if(!string.IsNullOrEmpty(manaTargetOverlayUI_id))
         {
            _output.Write(141u, manaTargetOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(titanEnhanceLevelUpDialog_id))
         {
            _output.Write(142u, titanEnhanceLevelUpDialog_id);
         }
         if(!string.IsNullOrEmpty(notificationsDialog_id))
         {
            _output.Write(143u, notificationsDialog_id);
         }
         if(!string.IsNullOrEmpty(allianceProjectCompleteDialog_id))
         {
            _output.Write(144u, allianceProjectCompleteDialog_id);
         }
         if(!string.IsNullOrEmpty(duplicateTitanDialog_id))
         {
            _output.Write(145u, duplicateTitanDialog_id);
         }
         if(elementSpritesByType != null)
         {
            _output.Write(146u, elementSpritesByType);
         }
         if(!string.IsNullOrEmpty(upgradeOverlayUI_id))
         {
            _output.Write(147u, upgradeOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(titanShrineOverlayUI_id))
         {
            _output.Write(148u, titanShrineOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(titanCollectionDialog_id))
         {
            _output.Write(149u, titanCollectionDialog_id);
         }
         if(!string.IsNullOrEmpty(spellTooltip_id))
         {
            _output.Write(150u, spellTooltip_id);
         }
         if(!string.IsNullOrEmpty(titanManaSprite_id))
         {
            _output.Write(151u, titanManaSprite_id);
         }
         if(!string.IsNullOrEmpty(kingdomMapPrefab_id))
         {
            _output.Write(152u, kingdomMapPrefab_id);
         }
         if(!string.IsNullOrEmpty(statTooltipPrefab_id))
         {
            _output.Write(153u, statTooltipPrefab_id);
         }
         if(!string.IsNullOrEmpty(kingdomRaidPrefab_id))
         {
            _output.Write(154u, kingdomRaidPrefab_id);
         }
         // Omitted when null, so a reload without key 155 leaves chestContents at whatever the
         // instance already holds.
         if(chestContents != null)
         {
            _output.Write(155u, chestContents);
         }
         if(!string.IsNullOrEmpty(materialRewardDialog_id))
         {
            _output.Write(156u, materialRewardDialog_id);
         }
         if(!string.IsNullOrEmpty(deployManaOverlayUI_id))
         {
            _output.Write(157u, deployManaOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(findAllianceDialog_id))
         {
            _output.Write(158u, findAllianceDialog_id);
         }
         if(!string.IsNullOrEmpty(selectAvatarDialog_id))
         {
            _output.Write(159u, selectAvatarDialog_id);
         }
         if(!string.IsNullOrEmpty(repairingOverlayUI_id))
         {
            _output.Write(160u, repairingOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(defenceResultDialog_id))
         {
            _output.Write(161u, defenceResultDialog_id);
         }
         if(!string.IsNullOrEmpty(alliancePortalOverlay_id))
         {
            _output.Write(162u, alliancePortalOverlay_id);
         }
         if(!string.IsNullOrEmpty(donatedTroopsPortrait_id))
         {
            _output.Write(163u, donatedTroopsPortrait_id);
         }
         if(!string.IsNullOrEmpty(faqCategoriesDialog_id))
         {
            _output.Write(164u, faqCategoriesDialog_id);
         }
         if(!string.IsNullOrEmpty(faqCategoryDialog_id))
         {
            _output.Write(165u, faqCategoryDialog_id);
         }
         if(!string.IsNullOrEmpty(redeemPromoCodeDialog_id))
         {
            _output.Write(166u, redeemPromoCodeDialog_id);
         }
         if(!string.IsNullOrEmpty(titanCollectionSingleTitanDialog_id))
         {
            _output.Write(167u, titanCollectionSingleTitanDialog_id);
         }
         if(!string.IsNullOrEmpty(joinAllianceShowRequirement_id))
         {
            _output.Write(168u, joinAllianceShowRequirement_id);
         }
         if(!string.IsNullOrEmpty(obstacleOverlay_id))
         {
            _output.Write(169u, obstacleOverlay_id);
         }
         if(!string.IsNullOrEmpty(customJapanFont_id))
         {
            _output.Write(170u, customJapanFont_id);
         }
         // Unconditional write of the font id list under key 171.
         _output.Write(171u, defaultUIFonts_id);
         if(!string.IsNullOrEmpty(titanLevelsDialog_id))
         {
            _output.Write(172u, titanLevelsDialog_id);
         }
         if(!string.IsNullOrEmpty(customKoreanFont_id))
         {
            _output.Write(173u, customKoreanFont_id);
         }
         if(!string.IsNullOrEmpty(dailyRewardDialog_id))
         {
            _output.Write(174u, dailyRewardDialog_id);
         }
         if(!string.IsNullOrEmpty(titanRewardDialog_id))
         {
            _output.Write(175u, titanRewardDialog_id);
         }
         if(!string.IsNullOrEmpty(battleWinFX_id))
         {
            _output.Write(176u, battleWinFX_id);
         }
         if(!string.IsNullOrEmpty(battleLoseFX_id))
         {
            _output.Write(177u, battleLoseFX_id);
         }
         if(!string.IsNullOrEmpty(rewardSplashVFX_id))
         {
            _output.Write(178u, rewardSplashVFX_id);
         }
         if(!string.IsNullOrEmpty(boostChest_id))
         {
            _output.Write(179u, boostChest_id);
         }
         if(!string.IsNullOrEmpty(dailyCampaignDialog_id))
         {
            _output.Write(180u, dailyCampaignDialog_id);
         }
         // Last of the five unconditional array writes, key 181.
         _output.Write(181u, previewTitans_id);
         if(!string.IsNullOrEmpty(boostRewardFrame_id))
         {
            _output.Write(182u, boostRewardFrame_id);
         }
         // Dropped at exactly 0.0f, like the other float fields whose default is zero.
         if(newsFeedButtonRotateTime != 0.0f)
         {
            _output.Write(183u, newsFeedButtonRotateTime);
         }
         if(chatRotatorRotateTime != 0.0f)
         {
            _output.Write(184u, chatRotatorRotateTime);
         }
         // Skipped at 0, the initializer; any other value, negative included, is written with
         // WriteZ.
         if(chatRotatorMinLevelForRotate != 0)
         {
            _output.WriteZ(185u, chatRotatorMinLevelForRotate);
         }
         if(!string.IsNullOrEmpty(boostClientChest_id))
         {
            _output.Write(186u, boostClientChest_id);
         }
         // Compared against 20, matching the initializer. For example, 20 is omitted and reloads
         // as 20, while 45 is written under 187 and read back as 45.
         if(timeLimitedBundleHUDRefreshTime != 20)
         {
            _output.WriteZ(187u, timeLimitedBundleHUDRefreshTime);
         }
         if(!string.IsNullOrEmpty(timeLimitedBundleShopItem_id))
         {
            _output.Write(188u, timeLimitedBundleShopItem_id);
         }
         if(!string.IsNullOrEmpty(timeLimitedBundleShopDefaultSprite_id))
         {
            _output.Write(189u, timeLimitedBundleShopDefaultSprite_id);
         }
         if(!string.IsNullOrEmpty(timeLimitedBundleDialog_id))
         {
            _output.Write(190u, timeLimitedBundleDialog_id);
         }
         if(!string.IsNullOrEmpty(allianceProjectLevelsDialog_id))
         {
            _output.Write(191u, allianceProjectLevelsDialog_id);
         }
         if(!string.IsNullOrEmpty(tavernCollectDialog_id))
         {
            _output.Write(192u, tavernCollectDialog_id);
         }
         if(!string.IsNullOrEmpty(tavernConnectDialog_id))
         {
            _output.Write(193u, tavernConnectDialog_id);
         }
         if(!string.IsNullOrEmpty(timeLimitedLargeSpriteDefault_id))
         {
            _output.Write(194u, timeLimitedLargeSpriteDefault_id);
         }
         if(!string.IsNullOrEmpty(tempAllianceProjectAlert_id))
         {
            _output.Write(195u, tempAllianceProjectAlert_id);
         }
         if(!string.IsNullOrEmpty(boostResourceIcon_id))
         {
            _output.Write(196u, boostResourceIcon_id);
         }
         if(!string.IsNullOrEmpty(statueBrowseDialog_id))
         {
            _output.Write(197u, statueBrowseDialog_id);
         }
         // Key 201 follows 197 directly in the output; nothing is written for 198 to 200.
         if(statueRarityInfos != null)
         {
            _output.Write(201u, statueRarityInfos);
         }
         if(!string.IsNullOrEmpty(buildingResourceIcon_id))
         {
            _output.Write(202u, buildingResourceIcon_id);
         }
         if(!string.IsNullOrEmpty(statueUpgradeDialog_id))
         {
            _output.Write(203u, statueUpgradeDialog_id);
         }
         if(!string.IsNullOrEmpty(titanResourceIcon_id))
         {
            _output.Write(204u, titanResourceIcon_id);
         }
         if(!string.IsNullOrEmpty(statueIcon_id))
         {
            _output.Write(205u, statueIcon_id);
         }
         if(!string.IsNullOrEmpty(totaliserDialog_id))
         {
            _output.Write(206u, totaliserDialog_id);
         }
         if(!string.IsNullOrEmpty(buyPointsDialog_id))
         {
            _output.Write(207u, buyPointsDialog_id);
         }
         if(!string.IsNullOrEmpty(spellTowerTargetOverlayUI_id))
         {
            _output.Write(208u, spellTowerTargetOverlayUI_id);
         }
         if(!string.IsNullOrEmpty(titanTrialsDialog_id))
         {
            _output.Write(209u, titanTrialsDialog_id);
         }
         if(!string.IsNullOrEmpty(titanTrialsDetailDialog_id))
         {
            _output.Write(210u, titanTrialsDetailDialog_id);
         }
         if(!string.IsNullOrEmpty(evolveTitanDialog_id))
         {
            _output.Write(211u, evolveTitanDialog_id);
         }
         if(!string.IsNullOrEmpty(nameChangeImage_id))
         {
            _output.Write(212u, nameChangeImage_id);
         }
         if(!string.IsNullOrEmpty(honourPortrait_id))
         {
            _output.Write(213u, honourPortrait_id);
         }
         if(!string.IsNullOrEmpty(mithrilIcon_id))
         {
            _output.Write(214u, mithrilIcon_id);
         }
         if(!string.IsNullOrEmpty(mithrilSelectDialog_id))
         {
            _output.Write(215u, mithrilSelectDialog_id);
         }
         if(!string.IsNullOrEmpty(mithrilClearImage_id))
         {
            _output.Write(216u, mithrilClearImage_id);
         }
         if(!string.IsNullOrEmpty(mithrilInstalledOverlay_id))
         {
            _output.Write(217u, mithrilInstalledOverlay_id);
         }
         if(!string.IsNullOrEmpty(mithrilCollectionDialog_id))
         {
            _output.Write(218u, mithrilCollectionDialog_id);
         }
         if(!string.IsNullOrEmpty(mithrilPortrait_id))
         {
            _output.Write(219u, mithrilPortrait_id);
         }
         if(!string.IsNullOrEmpty(mithrilResetTokenPortrait_id))
         {
            _output.Write(220u, mithrilResetTokenPortrait_id);
         }
         if(!string.IsNullOrEmpty(relicWarRaidPrefab_id))
         {
            _output.Write(221u, relicWarRaidPrefab_id);
         }
         if(!string.IsNullOrEmpty(relicBiddingLostDialog_id))
         {
            _output.Write(222u, relicBiddingLostDialog_id);
         }
         // Last field written, key 223, matching the last case in ReadKey.
         if(!string.IsNullOrEmpty(relicWarContestFinishedDialog_id))
         {
            _output.Write(223u, relicWarContestFinishedDialog_id);
         }
      }
   }
}
