/*
 * Holds the game's feature switches as one record read from a ProtoInput and written to a
 * ProtoOutput under numeric keys 30 to 108. Almost every switch is an EnvironmentBool array read
 * with ReadObjects. soundAssetBundles is a plain bool, and chatRequirement_id is a string that the
 * chatRequirement property resolves to a RequirementTemplate through GameConfig and caches.
 * ReadKey and Write list the same keys in the same ascending order, and several keys in that range
 * are used by neither. Adding a field means choosing an unused key and adding it to both methods.
 */
using System.ComponentModel;
using System.Linq;
using JsonFx.Json;
using raksha;

namespace com.torvinex.wolf.config
{
    /// <summary>
    /// ReadKey sets only the field for the key it is given, so a field whose key it never receives
    /// keeps the initial value declared below.
    /// </summary>
    public class FeatureConfig : RakshaItem
    {
        /// <summary>
        /// Every EnvironmentBool[] field starts as an empty array, not null, so Write emits each
        /// one even when nothing was read for it. This field uses key 30, and keys rise in
        /// declaration order up to 108.
        /// </summary>
        public EnvironmentBool[] facebookLoginIos = new EnvironmentBool[0];

        public EnvironmentBool[] facebookLoginAndroid = new EnvironmentBool[0];

        public EnvironmentBool[] googlePlayLoginIos = new EnvironmentBool[0];

        public EnvironmentBool[] googlePlayLoginAndroid = new EnvironmentBool[0];

        public EnvironmentBool[] eliteMode = new EnvironmentBool[0];

        public EnvironmentBool[] gameCenterLoginIos = new EnvironmentBool[0];

        public EnvironmentBool[] bundleTimelines = new EnvironmentBool[0];

        /// <summary>
        /// Key 37. The next field uses 39, because key 38 has no case in ReadKey and is never
        /// written.
        /// </summary>
        public EnvironmentBool[] adxIos = new EnvironmentBool[0];

        public EnvironmentBool[] allianceProjectContributionsCooldown = new EnvironmentBool[0];

        public EnvironmentBool[] battleCameraTracking = new EnvironmentBool[0];

        public EnvironmentBool[] notificationPrefs = new EnvironmentBool[0];

        public EnvironmentBool[] userFingerprinting = new EnvironmentBool[0];

        public EnvironmentBool[] goldHarvestBonusPerk = new EnvironmentBool[0];
        
        public EnvironmentBool[] avatarsEnabled = new EnvironmentBool[0];

        public EnvironmentBool[] delphineHonourTransfer = new EnvironmentBool[0];

        public EnvironmentBool[] recordOngoingBattle = new EnvironmentBool[0];

        public EnvironmentBool[] restoreOngoingBattle = new EnvironmentBool[0];

        public EnvironmentBool[] leagueHoppingSimpleRules = new EnvironmentBool[0];

        public EnvironmentBool[] noahPassAndroid = new EnvironmentBool[0];

        /// <summary>
        /// Key 50. shareReplay follows at 53, so keys 51 and 52 are neither read nor written.
        /// </summary>
        public EnvironmentBool[] noahPassIos = new EnvironmentBool[0];

        public EnvironmentBool[] shareReplay = new EnvironmentBool[0];

        public EnvironmentBool[] adjustTracking = new EnvironmentBool[0];

        public EnvironmentBool[] herculesMinWarParticipants = new EnvironmentBool[0];

        public EnvironmentBool[] herculesServerSwrveIapConsume = new EnvironmentBool[0];

        /// <summary>
        /// Key 57. Key 58 is unused, so modifyVillageInputValidation takes 59.
        /// </summary>
        public EnvironmentBool[] dailyRewards = new EnvironmentBool[0];

        public EnvironmentBool[] modifyVillageInputValidation = new EnvironmentBool[0];

        public EnvironmentBool[] setInAppPurchaseTimelinesInputValidation = new EnvironmentBool[0];

        public EnvironmentBool[] dailyCampaigns = new EnvironmentBool[0];

        public EnvironmentBool[] weeklyQuests = new EnvironmentBool[0];

        public EnvironmentBool[] ivanHoeServerSwrveIap = new EnvironmentBool[0];

        /// <summary>
        /// The only plain bool switch, key 64, with a default of true. Write emits it only when it
        /// is false, and ReadKey sets it only when key 64 is present, so true round-trips by being
        /// left out. A false value is written and read back as false. A true value is omitted, and
        /// a fresh instance reading that output keeps its true default.
        /// </summary>
        [DefaultValue(true)]
        public bool soundAssetBundles = true;

        /// <summary>
        /// Key 65, the first array after the bool at 64.
        /// </summary>
        public EnvironmentBool[] resourceDropEvents = new EnvironmentBool[0];

        public EnvironmentBool[] eliteModeDisabled = new EnvironmentBool[0];

        public EnvironmentBool[] guardianModeEnabled = new EnvironmentBool[0];

        public EnvironmentBool[] newsFeedButtonEnabled = new EnvironmentBool[0];

        public EnvironmentBool[] chatRotatorEnabled = new EnvironmentBool[0];

        public EnvironmentBool[] liveConfigChestsEnabled = new EnvironmentBool[0];

        /// <summary>
        /// Key 71. Key 72 is unused, and timeLimitedBundles sits at 73.
        /// </summary>
        public EnvironmentBool[] dailyCampaignDonateTroopFix = new EnvironmentBool[0];
        
        public EnvironmentBool[] timeLimitedBundles = new EnvironmentBool[0];

        public EnvironmentBool[] liveResourceDropEventData = new EnvironmentBool[0];

        public EnvironmentBool[] tavernCollection = new EnvironmentBool[0];

        public EnvironmentBool[] permanentAccountMigration = new EnvironmentBool[0];

        public EnvironmentBool[] loginSelectionPrompt = new EnvironmentBool[0];

        public EnvironmentBool[] promoCodes = new EnvironmentBool[0];

        public EnvironmentBool[] leaderboardEvents = new EnvironmentBool[0];

        public EnvironmentBool[] pointsEvents = new EnvironmentBool[0];

        public EnvironmentBool[] useJpegCaching = new EnvironmentBool[0];

        /// <summary>
        /// Key 82. Keys 83 to 85 are unused, so spellCurves sits at 86.
        /// </summary>
        public EnvironmentBool[] timedThemes = new EnvironmentBool[0];

        public EnvironmentBool[] spellCurves = new EnvironmentBool[0];

        public EnvironmentBool[] preloadLiveScalingSprites = new EnvironmentBool[0];

        public EnvironmentBool[] titanBrowseColumns = new EnvironmentBool[0];

        public EnvironmentBool[] guardianSeasons = new EnvironmentBool[0];

        public EnvironmentBool[] titanEvolve = new EnvironmentBool[0];

        public EnvironmentBool[] titanTrials = new EnvironmentBool[0];

        public EnvironmentBool[] deepLinking = new EnvironmentBool[0];

        public EnvironmentBool[] androidRequestPermissions = new EnvironmentBool[0];

        public EnvironmentBool[] statueUpgradeKeepXP = new EnvironmentBool[0];

        /// <summary>
        /// Key 95. Keys 96 to 98 are unused, so guardianSeasonBattleResultUpdate sits at 99.
        /// </summary>
        public EnvironmentBool[] guardianGoldLooting = new EnvironmentBool[0];

        public EnvironmentBool[] guardianSeasonBattleResultUpdate = new EnvironmentBool[0];

        /// <summary>
        /// Key 100. From here through relicWars at 105 the keys run without gaps.
        /// </summary>
        public EnvironmentBool[] networkLatencyReporter = new EnvironmentBool[0];

        public EnvironmentBool[] cmsService = new EnvironmentBool[0];

        public EnvironmentBool[] gcAuthentication = new EnvironmentBool[0];

        public EnvironmentBool[] mithril = new EnvironmentBool[0];

        public EnvironmentBool[] gpAuthentication = new EnvironmentBool[0];

        public EnvironmentBool[] relicWars = new EnvironmentBool[0];
        
        /// <summary>
        /// String key 106, empty by default. The resolved chatRequirement is marked JsonIgnore, so
        /// JSON serialization carries only this id.
        /// </summary>
        [DefaultValue("")]
        public string chatRequirement_id = string.Empty;

        /// <summary>
        /// Key 107. buffTextEnabled at 108 is the highest key this class reads or writes.
        /// </summary>
        public EnvironmentBool[] showAncientsOnRaidMap = new EnvironmentBool[0];

        public EnvironmentBool[] buffTextEnabled = new EnvironmentBool[0];

        /// <summary>
        /// Cache for chatRequirement. It stays null until a lookup returns a template.
        /// </summary>
        private RequirementTemplate _chatRequirement;
        [JsonIgnore]
        public RequirementTemplate chatRequirement
        {
            // Calls GetRequirementById on the GameConfig from GetDb only while nothing is cached.
            // A null or empty id, or no GameConfig, gives null. A null lookup is retried on each
            // read. Once found, the template stays cached even if chatRequirement_id is
            // reassigned.
            get
            {
                if (_chatRequirement == null && !string.IsNullOrEmpty(chatRequirement_id))
                {
                    GameConfig DB = GetDb<GameConfig>();
                    if (DB != null) _chatRequirement = DB.GetRequirementById(chatRequirement_id);
                }
                return _chatRequirement;
            }
        }

        /// <summary>
        /// Leaves every field at its declared initial value: empty arrays, soundAssetBundles true
        /// and an empty chatRequirement_id.
        /// </summary>
        public FeatureConfig()
        {
        }

        /// <summary>
        /// Only passes root on to RakshaItem; the fields get the same initial values as in the
        /// parameterless form.
        /// </summary>
        public FeatureConfig(RakshaRoot root) : base(root)
        {
        }

        /// <summary>
        /// Handles one key per call. The case for that key reads one value from _input into its
        /// field, and it must use the same value type as the matching call in Write, since nothing
        /// here checks that.
        /// </summary>
        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                // Each array case replaces the field with the array ReadObjects returns, cast to
                // EnvironmentBool[]. If a key occurs twice, the later read wins.
                case 30: { this.facebookLoginIos = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 31: { this.facebookLoginAndroid = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 32: { this.googlePlayLoginIos = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 33: { this.googlePlayLoginAndroid = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 34: { this.eliteMode = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 35: { this.gameCenterLoginIos = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 36: { this.bundleTimelines = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 37: { this.adxIos = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 39: { this.allianceProjectContributionsCooldown = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 40: { this.battleCameraTracking = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 41: { this.notificationPrefs = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 42: { this.userFingerprinting = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 43: { this.goldHarvestBonusPerk = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 44: { this.avatarsEnabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 45: { this.delphineHonourTransfer = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 46: { this.recordOngoingBattle = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 47: { this.restoreOngoingBattle = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 48: { this.leagueHoppingSimpleRules = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 49: { this.noahPassAndroid = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 50: { this.noahPassIos = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 53: { this.shareReplay = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 54: { this.adjustTracking = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 55: { this.herculesMinWarParticipants = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 56: { this.herculesServerSwrveIapConsume = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 57: { this.dailyRewards = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 59: { this.modifyVillageInputValidation = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 60: { this.setInAppPurchaseTimelinesInputValidation = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 61: { this.dailyCampaigns = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 62: { this.weeklyQuests = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 63: { this.ivanHoeServerSwrveIap = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                // Key 64 is the only case read with ReadBool, and the value overwrites the true
                // default.
                case 64: { this.soundAssetBundles = _input.ReadBool(); break; }
                case 65: { this.resourceDropEvents = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 66: { this.eliteModeDisabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 67: { this.guardianModeEnabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 68: { this.newsFeedButtonEnabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 69: { this.chatRotatorEnabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 70: { this.liveConfigChestsEnabled = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 71: { this.dailyCampaignDonateTroopFix = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 73: { this.timeLimitedBundles = (EnvironmentBool[]) _input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 74: { this.liveResourceDropEventData = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 75: { this.tavernCollection = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 76: { this.permanentAccountMigration = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 77: { this.loginSelectionPrompt = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 78: { this.promoCodes = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 79: { this.leaderboardEvents = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 80: { this.pointsEvents = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 81: { this.useJpegCaching = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 82: { this.timedThemes = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 86: { this.spellCurves = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 87: { this.preloadLiveScalingSprites = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 88: { this.titanBrowseColumns = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 89: { this.guardianSeasons = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 90: { this.titanEvolve = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 91: { this.titanTrials = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 92: { this.deepLinking = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 93: { this.androidRequestPermissions = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 94: { this.statueUpgradeKeepXP = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 95: { this.guardianGoldLooting = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 99: { this.guardianSeasonBattleResultUpdate = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 100: { this.networkLatencyReporter = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 101: { this.cmsService = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 102: { this.gcAuthentication = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 103: { this.mithril = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 104: { this.gpAuthentication = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 105: { this.relicWars = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                // Key 106 stores only the raw id. The template is looked up later by the
                // chatRequirement getter.
                case 106: { this.chatRequirement_id = _input.ReadString(); break; }
                case 107: { this.showAncientsOnRaidMap = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                case 108: { this.buffTextEnabled = (EnvironmentBool[])_input.ReadObjects(typeof(EnvironmentBool)); break; }
                // Keys outside the listed set, including the gaps 38, 51, 52, 58, 72, 83 to 85 and
                // 96 to 98, go to Skip and change no field.
                default: { _input.Skip(); break; }
            }
        }

        /// <summary>
        /// Emits fields in ascending key order, the same order as the cases in ReadKey. Each key
        /// must match the case that reads that field back, or on reading the value fills a
        /// different field or is skipped.
        /// </summary>
        public override void Write(ProtoOutput _output)
        {
            // Only a null check decides. An empty array is still written with its key, so these
            // keys are always present in the output unless a field was set to null.
            if (this.facebookLoginIos != null) _output.Write(30, this.facebookLoginIos);
            if (this.facebookLoginAndroid != null) _output.Write(31, this.facebookLoginAndroid);
            if (this.googlePlayLoginIos != null) _output.Write(32, this.googlePlayLoginIos);
            if (this.googlePlayLoginAndroid != null) _output.Write(33, this.googlePlayLoginAndroid);
            if (this.eliteMode != null) _output.Write(34, this.eliteMode);
            if (this.gameCenterLoginIos != null) _output.Write(35, this.gameCenterLoginIos);
            if (this.bundleTimelines != null) _output.Write(36, this.bundleTimelines);
            if (this.adxIos != null) _output.Write(37, this.adxIos);
            if (this.allianceProjectContributionsCooldown != null) _output.Write(39, this.allianceProjectContributionsCooldown);
            if (this.battleCameraTracking != null) _output.Write(40, this.battleCameraTracking);
            if (this.notificationPrefs != null) _output.Write(41, this.notificationPrefs);
            if (this.userFingerprinting != null) _output.Write(42, this.userFingerprinting);
            if (this.goldHarvestBonusPerk != null) _output.Write(43, this.goldHarvestBonusPerk);
            if (this.avatarsEnabled != null) _output.Write(44, this.avatarsEnabled);
            if (this.delphineHonourTransfer != null) _output.Write(45, this.delphineHonourTransfer);
            if (this.recordOngoingBattle != null) _output.Write(46, this.recordOngoingBattle);
            if (this.restoreOngoingBattle != null) _output.Write(47, this.restoreOngoingBattle);
            if (this.leagueHoppingSimpleRules != null) _output.Write(48, this.leagueHoppingSimpleRules);
            if (this.noahPassAndroid != null) _output.Write(49, this.noahPassAndroid);
            if (this.noahPassIos != null) _output.Write(50, this.noahPassIos);
            if (this.shareReplay != null) _output.Write(53, this.shareReplay);
            if (this.adjustTracking != null) _output.Write(54, this.adjustTracking);
            if (this.herculesMinWarParticipants != null) _output.Write(55, this.herculesMinWarParticipants);
            if (this.herculesServerSwrveIapConsume != null) _output.Write(56, this.herculesServerSwrveIapConsume);
            if (this.dailyRewards != null) _output.Write(57, this.dailyRewards);
            if (this.modifyVillageInputValidation != null) _output.Write(59, this.modifyVillageInputValidation);
            if (this.setInAppPurchaseTimelinesInputValidation != null) _output.Write(60, this.setInAppPurchaseTimelinesInputValidation);
            if (this.dailyCampaigns != null) _output.Write(61, this.dailyCampaigns);
            if (this.weeklyQuests != null) _output.Write(62, this.weeklyQuests);
            if (this.ivanHoeServerSwrveIap != null) _output.Write(63, this.ivanHoeServerSwrveIap);
            // Placed between keys 63 and 65 so the output stays in ascending key order.
            if (!this.soundAssetBundles) _output.Write(64, this.soundAssetBundles);
            if (this.resourceDropEvents != null) _output.Write(65, this.resourceDropEvents);
            if (this.eliteModeDisabled != null) _output.Write(66, this.eliteModeDisabled);
            if (this.guardianModeEnabled != null) _output.Write(67, this.guardianModeEnabled);
            if (this.newsFeedButtonEnabled != null) _output.Write(68, this.newsFeedButtonEnabled);
            if (this.chatRotatorEnabled != null) _output.Write(69, this.chatRotatorEnabled);
            if (this.liveConfigChestsEnabled != null) _output.Write(70, this.liveConfigChestsEnabled);
            if (this.dailyCampaignDonateTroopFix != null) _output.Write(71, this.dailyCampaignDonateTroopFix);
            
            // Key 72 is left out here to match ReadKey, which has no case for it.
            if (this.timeLimitedBundles != null) _output.Write(73, this.timeLimitedBundles);
            if (this.liveResourceDropEventData != null) _output.Write(74, this.liveResourceDropEventData);
            if (this.tavernCollection != null) _output.Write(75, this.tavernCollection);
            if (this.permanentAccountMigration != null) _output.Write(76, this.permanentAccountMigration);
            if (this.loginSelectionPrompt != null) _output.Write(77, this.loginSelectionPrompt);
            if (this.promoCodes != null) _output.Write(78, this.promoCodes);
            if (this.leaderboardEvents != null) _output.Write(79, this.leaderboardEvents);
            if (this.pointsEvents != null) _output.Write(80, this.pointsEvents);
            if (this.useJpegCaching != null) _output.Write(81, this.useJpegCaching);
            if (this.timedThemes != null) _output.Write(82, this.timedThemes);
            // Jumps from 82 to 86, matching the unused keys 83 to 85 in ReadKey.
            if (this.spellCurves != null) _output.Write(86, this.spellCurves);
            if (this.preloadLiveScalingSprites != null) _output.Write(87, this.preloadLiveScalingSprites);
            if (this.titanBrowseColumns != null) _output.Write(88, this.titanBrowseColumns);
            if (this.guardianSeasons != null) _output.Write(89, this.guardianSeasons);
            if (this.titanEvolve != null) _output.Write(90, this.titanEvolve);
            if (this.titanTrials != null) _output.Write(91, this.titanTrials);
            if (this.deepLinking != null) _output.Write(92, this.deepLinking);
            if (this.androidRequestPermissions != null) _output.Write(93, this.androidRequestPermissions);
            if (this.statueUpgradeKeepXP != null) _output.Write(94, this.statueUpgradeKeepXP);
            if (this.guardianGoldLooting != null) _output.Write(95, this.guardianGoldLooting);
            // Jumps from 95 to 99 for the same reason, since 96 to 98 have no case.
            if (this.guardianSeasonBattleResultUpdate != null) _output.Write(99, this.guardianSeasonBattleResultUpdate);
            if (this.networkLatencyReporter != null) _output.Write(100, this.networkLatencyReporter);
            if (this.cmsService != null) _output.Write(101, this.cmsService);
            if (this.gcAuthentication != null) _output.Write(102, this.gcAuthentication);
            if (this.mithril != null) _output.Write(103, this.mithril);
            if (this.gpAuthentication != null) _output.Write(104, this.gpAuthentication);
            if (this.relicWars != null) _output.Write(105, this.relicWars);
            // Key 106 is written only for a non-empty chatRequirement_id. An empty id leaves the
            // key out, and a reader keeps its empty default.
            if (!string.IsNullOrEmpty(this.chatRequirement_id)) _output.Write(106, this.chatRequirement_id);
            if (this.showAncientsOnRaidMap != null) _output.Write(107, this.showAncientsOnRaidMap);
            // Last write. A new field needs its own key here and a matching case in ReadKey, or
            // its value is written but dropped by Skip on reading.
            if (this.buffTextEnabled != null) _output.Write(108, this.buffTextEnabled);
        }
    }
}
