/*
 * Sends game analytics to Swrve, Adjust, AdBrix and Facebook through a static facade backed by a
 * lazily created MonoBehaviour singleton. Callers pass TrackEvent a name from Events and keys from
 * Params. DoTrackEvent drops the event unless the analytics feature is on and the Swrve SDK is
 * initialised. Otherwise it adds standard player and economy parameters, turns purchase-style
 * events into Swrve purchase or IAP records, and sends user properties at most once per five
 * minutes. StartSession calls EnsureInit, which initialises Swrve with the player's id and starts
 * a coroutine that flushes queued events every ten seconds; events tracked before that succeeds
 * are lost. Adjust calls are gated by a feature flag and resolve names to CMS tokens, while the
 * AdBrix setters and Facebook calls forward directly to their SDKs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.config;
using UnityEngine;
using raksha;
using SA.Android.App;
using com.adjust.sdk;

public partial class Analytics : MonoBehaviour {

	/// <summary>
	/// Event name strings that callers hand to TrackEvent. DoTrackEvent compares incoming names
	/// with IG_BUY, IG_SKIP, PVP_DEPLOY and IAP_CONSUME to choose a purchase path, so changing
	/// those values changes how those events are reported.
	/// </summary>
	public class Events
	{
		//
		// be sure to also get these names into PostEventsToMacroTracker.cs
		//

		// Event wrapper for PlayerMethodName->IGAction

		public const string IG_SELL = "ig.sell";
		public const string IG_BUY = "ig.buy";
		public const string IG_COMPLETE = "ig.complete";
		public const string IG_COLLECT = "ig.collect";
		public const string IG_SKIP = "ig.skip";

		public const string IG_QUEST_PROGRESS = "ig.quest.progress";
		public const string IG_QUEST_COMPLETE = "ig.quest.complete";
		public const string IG_QUEST_COLLECT = "ig.quest.collect";

		public const string IG_INSUFFICIENT = "ig.insufficient";

		// User Events

		public const string NAME_CHANGED = "name.changed";

		// General Application 

		public const string NOTIFICATION_CHANGED = "notification.prefchanged";

		public const string TEXT_INPUT_VALIDCHECK = "text.input.validcheck";

		public const string TEXT_INPUT_START = "text.input.start";
		public const string TEXT_INPUT_FINISH = "text.input.finish";
		public const string TEXT_INPUT_FOCUS = "text.input.focus";
		public const string TEXT_INPUT_BLUR = "text.input.blur";
		public const string TEXT_INPUT_FINISH_STAT = "text.input.finish.stat";
		public const string TEXT_INPUT_CHANGE = "text.input.changed";

		public const string CHAT_SEND = "chat_send";

		// Battle Events

		public const string PVP_START = "pvp.start";
		public const string PVP_LOST = "pvp.lost";
		public const string PVP_VICTORY = "pvp.victory";
		public const string PVP_RETREAT = "pvp.retreat";
		public const string PVP_DEPLOY = "pvp.deploy";
		public const string PVP_TROOP_SELECT = "pvp.troop.select";
		public const string PVP_TITAN_SELECT = "pvp.titan.select";

		public const string BOOST_USE = "boost.use";

		public const string PVE_LOST = "pve.lost";
		public const string PVE_VICTORY = "pve.victory";
		public const string PVE_RETREAT = "pve.retreat";
		
		// Daily Campaign Battle Events

		public const string DAILY_CAMPAIGN_DEFEAT = "dc.lost";
		public const string DAILY_CAMPAIGN_VICTORY = "dc.victory";
		public const string DAILY_CAMPAIGN_RETREAT = "dc.retreat";

		// BUNDLE EVENTS

		public const string TIMELINE_BUNDLE_START = "bundle.start";
		public const string TIMELINE_BUNDLE_CLICK = "bundle.click";
		public const string TIMELINE_BUNDLE_FINISH = "bundle.finish";
		public const string IAP_TIME_LIMITED_BUNDLE_HUD_CLICK = "time_limited_bundle.click";

		// App events

		public const string ASSET_BUNDLE_START = "assetbundle.start";
		public const string ASSET_BUNDLE_FINISH = "assetbundle.finish";
		public const string ASSET_BUNDLE_CACHE_CLEARED = "assetbundle.cacheclear";

		public const string EDIT_START = "edit.start";
		public const string EDIT_MULTISTART = "edit.multistart";
		public const string APP_VIEW = "app.view";
		public const string APP_START = "app.start";
		public const string APP_TOOLTIP = "app.tooltip";
		public const string APP_DIALOG_CLOSE = "app.dialog.close";
		public const string PERFORMANCE_TRACK_PREFIX = "performance.track.";
		public const string PERFORMANCE_TRACK_FPS = "performance.track.fps";
		public const string PERFORMANCE_TRACK_LATENCY = "performance.track.latency";
		public const string PERFORMANCE_TRACK_BOOTTIME = "performance.track.boottime";

		// Engaged Beta events
		public const string EARLY_ACCESS_CODE_VIEW = "accesscode.view";
		public const string EARLY_ACCESS_CODE_ATTEMPT = "accesscode.attempt";
		public const string EARLY_ACCESS_CODE_FAIL = "accesscode.fail";

		// Contest Events
		public const string CONTEST_DECLARE = "contest.declare";
		public const string CONTEST_ENROL = "contest.enroll";
		public const string CONTEST_START = "contest.start";
		public const string CONTEST_STATE_CHANGE = "contest.state.change";
		public const string CONTEST_END = "contest.end";

		public const string TUTORIAL_ACTION = "tutorialgroup.action";

		// Alliance Events

		public const string ALLIANCE_DONATE = "alliance.project.progress";
        public const string ALLIANCE_JOIN = "alliance.join";
        public const string ALLIANCE_LEAVE = "alliance.leave";
        public const string ALLIANCE_PROJECT_COMPLETE = "alliance.project.complete";
		public const string ALLIANCE_ROLE_UPDATE = "alliance.role.update";
		public const string ALLIANCE_KICK = "alliance.kick";

		public const string TAVERN_FRIENDS = "tavern.friends";
		public const string TAVERN_INVITE = "tavern.nudge";
		public const string TAVERN_NUDGE = "tavern.invite";

        public const string FORCE_UPGRADE = "forceupgrade";

        public const string GC_LOGIN = "gamecenter.login";

        public const string SOCIAL_LINK = "social.link";

        public const string IAP_BUY = "iap.buy";
        public const string IAP_CONSUME = "iap.consume";

        public const string COMMS_DISCONNECT = "comms.disconnect";

        public const string USER_FINGERPRINT_EVENT = "user_fingerprint";

		public const string RECEIVE_REWARD_EVENT = "reward.receive";

        public const string PROMO_CODE_SUCCESS = "promocode.success";
        public const string PROMO_CODE_FAIL = "promocode.fail";
        public const string APP_CRASH = "app.crash";

		public const string WATCH_INIT = "watch.init";

		public const string MOBILE_AD_START = "mobilead.start";
		public const string MOBILE_AD_INCOMPLETE = "mobilead.incomplete";
		public const string MOBILE_AD_COMPLETE = "mobilead.complete";

		// Adjust Events
		public const string ADJUST_LAUNCH = "launch";

		public const string ADJUST_LOGGED_IN = "loggedin";

		public const string ADJUST_STRONGHOLD2 = "stronghold2";

		public const string ADJUST_STRONGHOLD3 = "stronghold3";

        public const string ADJUST_STRONGHOLD4 = "stronghold4";

		public const string ADJUST_STRONGHOLD5 = "stronghold5";

        public const string ADJUST_STRONGHOLD6 = "stronghold6";

        public const string ADJUST_TUTORIAL_FINISH = "tutorialfinish";

        public const string ADJUST_FIRST_PAYMENT = "firstpayment";

		public const string ADJUST_SALE = "sale";

		public const string ADJUST_SALE_COUNT = "salecount";
        
		public const string ADJUST_JOINED_KINGDOM = "joinedkingdom";

		// Adbrix Events
		public const string ADBRIX_INSTALL = "adbrix.install";

		public const string ADBRIX_TUTORIAL_FINISH = "tutorial_finish";
	}

	/// <summary>
	/// Parameter key strings written into event dictionaries. AddStandardParams and AddDeviceParams
	/// write fixed keys, so two constants with the same string value (PERF_TIMING and
	/// DVCE_MAX_TEXTURE, or ADJUST_CLIDE and ADBRIX_CLIDE) address one dictionary entry.
	/// </summary>
	public class Params
	{
		//
		// be sure to also get these names into PostEventsToMacroTracker.cs
		//

		// In-game Managed E-currency
		public const string TRANS_ID = "transaction_id";

		public const string IG_ITEM = "ig_item";
		public const string IG_ITEM_GROUP = "ig_item_group";
		public const string IG_CURRENCY_TYPE_SPEND = "ig_currency_type_spend";
		public const string IG_CURRENCY_QUANTITY_SPEND = "ig_currency_quantity_spend";
		public const string IG_ITEM_QUANTITY = "ig_item_quantity";
		public const string IG_ITEM_CURRENCY_TYPE = "ig_item_currency_type";
		public const string IG_PROGRESS = "ig_progress";

		public const string CASTLE_LEVEL = "castle_level";

		public const string OFFENSIVE_SCORE = "offensive_score";
		public const string DEFENSIVE_SCORE = "defensive_score";

		public const string PLAYER_HONOUR = "player_honour";
		public const string PLAYER_NAME = "player_name";

		public const string PLAYER_ROLE = "player_role";

		public const string PLAYER_AB_GROUP1 = "player_ab_group1";
		public const string PLAYER_AB_GROUP2 = "player_ab_group2";
		public const string PLAYER_AB_GROUP3 = "player_ab_group3";
		public const string PLAYER_AB_GROUP4 = "player_ab_group4";
		public const string PLAYER_AB_NAME1 = "player_ab_name1";
		public const string PLAYER_AB_NAME2 = "player_ab_name2";
		public const string PLAYER_AB_NAME3 = "player_ab_name3";
		public const string PLAYER_AB_NAME4 = "player_ab_name4";

		public const string PLAYER_TUTORIAL_GROUP = "player_ab_tutorial";

		public const string IG_GOLD_BALANCE = "ig_gold_balance";
		public const string IG_PREMIUM_BALANCE = "ig_diamond_balance";
		public const string IG_PLATINUM_BALANCE = "ig_platinum_balance";
		public const string IG_ONYX_BALANCE = "ig_onyx_balance";
		public const string IG_TOKEN_BALANCE = "ig_token_balance";
		public const string IG_BUILDERS_AVAILABLE = "ig_builders_available";

		public const string IG_TIME_TAKEN = "ig_time_taken";
		public const string IG_TRAFFIC_SOURCE = "ig_traffic_source";

		public const string IG_GOLD_CAP = "ig_gold_cap";

		//
		// real-cash/marketing measurements
		//
		public const string IAP_TIME_LIMITED_BUNDLE_ID = "iap_time_limited_bundle"; 
		public const string IAP_BUNDLE_ID = "iap_bundle"; 
		public const string IAP_SKU = "iap_sku"; 
		public const string IAP_TIMELINE_ID = "iap_timeline"; 
		public const string IAP_USD_CENTS = "iap_usd_cents"; 
		public const string IAP_LOCAL_PAID = "iap_local_paid"; 
		public const string IAP_LOCAL_CURRENCY = "iap_local_currency";

		// device info
		public const string APP_INSTALL_TS = "app_install_ts";
		public const string APP_VERSION = "app_version";
		public const string DVCE_TYPE = "dvce_type";
		public const string DVCE_PLATFORM = "dvce_platform";
		public const string DVCE_OS = "dvce_os";
		public const string DVCE_ID1 = "dvce_id1";
		public const string DVCE_LOCALE = "dvce_locale";
		public const string DVCE_STORE_LOCALE = "dvce_store_locale";
		public const string DVCE_MAX_TEXTURE = "prf_timing";
		public const string DVCE_SHADER_LEVEL = "dvce_shaderLevel";
		public const string DVCE_SYS_MEM = "dvce_sysMemory";
		public const string DVCE_GRAPHICS_MEM = "dvce_graphicsMemory";
		public const string DVCE_LANG = "dvce_lang";
		public const string DVCE_UTC_OFFSET = "utc_offset_hours";

		// Battle params
		public const string PV_SEQUENCE = "pv_sequence";
		public const string PV_BATTLE_DURATION = "pv_battle_duration";
		public const string PV_DEFENDER_ID = "pv_defender_id";
		public const string PV_DEFENDER_POWER = "pv_defender_power";
	    public const string PV_DEFENDER_EFF_POWER = "pv_defender_eff_power";
		public const string PV_DEFENDER_SCORE = "pv_defender_score";
		public const string PV_DEFENDER_ROLE = "pv_defender_role";
		public const string PV_DEFENDER_RATING = "pv_defender_rating";
		public const string PV_ATTACK_RATING = "pv_attack_rating";
		public const string PV_ATTACK_POWER = "pv_attack_power";
	    public const string PV_ATTACK_EFF_POWER = "pv_attack_eff_power";
		public const string PV_ATTACK_SCORE = "pv_attack_score";
    	public const string PV_ATTACK_DEFENSIVE_POWER = "pv_attack_defensive_power";
        public const string PV_ATTACK_DEFENSIVE_RATING = "pv_attack_defensive_rating";
        public const string PV_ATTACK_DEFENSIVE_SCORE = "pv_attack_defensive_score";
		public const string PV_DIFFICULTY = "pv_power_mapping";
		public const string PV_DESIRED_DIFFICULTY = "pv_desired_difficulty";
		public const string PV_POWER = "pv_power";
		public const string PV_DEFENDER_ALLIANCE_ID = "pv_defender_alliance_id";
		public const string PV_DEFENDER_CASTLE_LEVEL = "pv_defender_castle_level";
		public const string PV_DAMAGE = "pv_damage";
		public const string PV_CASTLE_DESTROY = "pv_castle_destroy";
		public const string PV_TITAN = "pv_titan";
		public const string PV_HONOUR_CHANGE = "pv_honour_change";
		public const string PV_GHOST = "pv_ghost";
		public const string PV_QUEUE = "pv_queue";
		public const string PV_CONTEST_SEQUENCE = "pv_contest_sequence";

		// funnel props
		public const string APP_FUNNEL_PAGE = "app_funnel_page";
		
		// performance parameters
		public const string PERF_TIMING = "prf_timing";
		public const string PERF_HEAP_USED = "prf_heap_used";
		public const string PERF_TOTAL_RESERVED = "prf_total_reserved";
	    public const string PERF_MONO_HEAP_USED = "prf_mono_heap_used";
	    public const string PERF_MONO_HEAP_SIZE = "prf_mono_heap_size";

		// cms loader params
		public const string CMS_VERSION = "cms_version";

		// contest params
		public const string PV_CONTEST = "pv_contest";
		public const string PV_CONTEST_TYPE = "pv_contest_type";
		public const string PV_CONTEST_PHASE = "pv_contest_phase";
		public const string PV_CONTEST_START_TIME = "pv_contest_start_ts";
		public const string PV_CONTEST_END_TIME = "pv_contest_end_ts";
		public const string PV_CONTEST_NODE = "pv_contest_sequence"; // Deprecated
		public const string PV_CONTEST_SCORE = "pv_contest_score"; // Deprecated
		public const string PV_CONTEST_RANK = "pv_contest_rank";
		public const string PV_CONTEST_TOTAL_NODES = "pv_contest_total_nodes"; // Deprecated
		public const string PV_CONTEST_TOTAL_PLAYERS = "pv_contest_total_player";
		public const string PV_CONTEST_PHASE_SECONDS_REMAINING = "pv_contest_phase_time_remaining";
		public const string PV_CONTEST_LEAGUE_LEVEL = "pv_league_level";

		// alliance events
		public const string ALLIANCE_ID = "alliance_id";
		public const string ALLIANCE_LEVEL = "alliance_level";
		public const string ALLIANCE_NAME = "alliance_name";
		public const string ALLIANCE_PROJECT_ID = "alliance_project_id";
		public const string ALLIANCE_PROJECT_DONATION = "alliance_project_donation";
		public const string TARGET_CLIDE = "target_clide";
		public const string TARGET_NEW_ROLE = "target_new_role";
		public const string TARGET_OLD_ROLE = "target_old_role";

		// app.view          
		public const string ACTIVE_FLAG = "active_flag";
		public const string MEMORY_FREED = "prf_memory_freed";

		public const string USER_FINGERPRINT_ADVERTISING_ID_PARAM = "AdvertisingId";
		public const string USER_FINGERPRINT_ADVERTISING_TRACKING_LIMITED_PARAM = "AdTrackingLimited";
		public const string USER_FINGERPRINT_CINTA_PARAM = "Cinta";
		public const string USER_FINGERPRINT_CLIDE_PARAM = "Clide";
        public const string USER_FINGERPRINT_FACEBOOK_ID_PARAM = "FacebookId";
		public const string USER_FINGERPRINT_GOOGLE_ID_PARAM = "GoogleId";
		public const string USER_FINGERPRINT_GAME_CENTRE_ID_PARAM = "GameCentreId";
		public const string USER_FINGERPRINT_DEVICE_TOKEN_PARAM = "DeviceToken";

		// elemental materials
		public const string MATERIAL_FIRE_BALANCE = "fire_balance";
		public const string MATERIAL_ICE_BALANCE = "ice_balance";
		public const string MATERIAL_LIGHTNING_BALANCE = "lightning_balance";
		public const string MATERIAL_NATURE_BALANCE = "nature_balance";
		public const string MATERIAL_DEATH_BALANCE = "death_balance";
		public const string MATERIAL_PURE_BALANCE = "pure_balance";

		// adbrix
		public const string PUBLISHER_NAME = "publisher_name";

		public const string SUB_CAMPAIGN = "sub_campaign";
	
		// adjust
		public const string ADJUST_CLIDE = "user";

        public const string ADJUST_SALE_COUNT = "count";

		// adbrix
		public const string ADBRIX_CLIDE = "user";
		

		public const string IG_MITHRIL_BALANCE = "mithril_balance";
		public const string IG_MITHRIL_CAP = "mithril_cap";
	
	}

	public static class TrafficSource
	{
		public const string SHOP = "shop";
		public const string HUD_BUTTON = "hud_button";
		public const string AUTOMATIC = "automatic";
	}

	// Swrve
	private const int POSTING_INTERVAL_SECS = 10;
	/// <summary>
	/// Minimum gap between user-property updates sent by SendUserProperties.
	/// </summary>
	private const int USER_PROPS_INTERVAL_MINS = 5;
	/// <summary>
	/// Each Analytics component owns its own SDK object, and every Swrve call below checks its
	/// Initialised flag first.
	/// </summary>
	private SwrveSDK SDK = new SwrveSDK();
    /// <summary>
    /// Starts at MinValue so the first SendUserProperties call always passes the time check and
    /// sends at once.
    /// </summary>
    private DateTime nextUserPropsSendTime = DateTime.MinValue;


    //logging
    private const string ANALYTICS_LOG_FILENAME = "analytics.log";
    /// <summary>
    /// Cache for GetInstance; every static entry point works on this one component.
    /// </summary>
    private static Analytics instance;
	private bool LOG_ANALYTICS;

    public static string RELIC_ITEM_GROUP = "Relic";

    /// <summary>
    /// Swrve is told the app is ending only if EnsureInit has initialised it.
    /// </summary>
    public void OnApplicationQuit ()
    {
		if (SDK.Initialised) {
			SDK.OnSwrveDestroy ();
		}
    }

    /// <summary>
    /// Forwards app focus changes to Swrve: true means the app went to the background (pause) and
    /// false means it returned (resume).
    /// </summary>
    public void OnApplicationPause (bool pauseStatus)
    {

		if (SDK.Initialised) {
			if (pauseStatus) {
				SDK.OnSwrvePause ();
			} else {
				SDK.OnSwrveResume ();
			}
		}

    }

    /// <summary>
    /// Stopping coroutines also ends SendLoop_Coroutine, so no flush runs after the SDK has been
    /// torn down.
    /// </summary>
    public void OnDestroy ()
    {
		if (SDK.Initialised) {
			SDK.OnSwrveDestroy ();
		}
        StopAllCoroutines();
    }

    /// <summary>
    /// Lazily fetches or creates the component on a persistent object and caches it in instance, so
    /// any static call can run before anything has set it up.
    /// </summary>
    private static Analytics GetInstance ()
    {
        if (instance == null) {
            instance = AppUtils.GetOrCreateStaticGameObject<Analytics>("Analytics");
        }
        return instance;
    }

    /// <summary>
    /// Wraps a single key/value pair into a new dictionary. DoTrackEvent then adds standard
    /// parameters to that dictionary.
    /// </summary>
    public static void TrackEvent (string eventName, string key, string value)
    {
        GetInstance().DoTrackEvent(eventName, new Dictionary<string, string>{{key, value}});
    }

    /// <summary>
    /// A null argument is swapped for an empty dictionary because DoTrackEvent and
    /// AddStandardParams add keys to it.
    /// </summary>
    public static void TrackEvent (string eventName, Dictionary<string, string> parameters = null)
    {
        if (parameters == null) {
            parameters = new Dictionary<string, string>();
        }
        GetInstance().DoTrackEvent(eventName, parameters);
    }

    /// <summary>
    /// Uses the indexer, so a device key the caller already set is overwritten, not duplicated. For
    /// example, a UTC+5:30 zone gives DVCE_UTC_OFFSET the value "5.5".
    /// </summary>
    public static void AddDeviceParams (Dictionary<string, string> parameters)
    {
		parameters [Params.DVCE_TYPE] = WolfDevice.Model;
		parameters [Params.DVCE_PLATFORM] = GetPlatform ();
		parameters [Params.DVCE_OS] = GetOS ();
		parameters [Params.DVCE_LOCALE] = LocaleKeyMap.GetLocale ();
        parameters[Params.DVCE_LANG] = Application.systemLanguage.ToString();
		parameters [Params.DVCE_ID1] = UniqueDevice.GetAdvertisingId ();
        parameters[Params.DVCE_UTC_OFFSET] = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalHours.ToString();
    }
 
	/// <summary>
	/// Must run with a session profile present, because EnsureInit reads
	/// Session.Instance.Profile.Clide.
	/// </summary>
	public static void StartSession ()
    {

		GetInstance().EnsureInit();

		// The install timestamp is rewritten whenever the stored version differs from this build's
		// version, so it records when this version first ran on the device.
		string appVersionStored = PlayerPrefs.GetString (Params.APP_VERSION);
		if (appVersionStored == null || appVersionStored != "1.29.0.2082") {
			PlayerPrefs.SetString (Params.APP_VERSION, "1.29.0.2082");
			PlayerPrefs.SetString (Params.APP_INSTALL_TS, DateTime.UtcNow.ToString ("yyyy-MM-dd HH:mm:ss"));
		}

        // The IG_ITEM slot of app.start carries the device design name, not an item.
        Dictionary<string, string> param = new Dictionary<string, string>
        {
            {Params.APP_VERSION, "1.29.0.2082"},
            {Params.IG_ITEM, WolfDevice.AndroidDesignName},
			{Params.DVCE_SHADER_LEVEL, SystemInfo.graphicsShaderLevel.ToString()},
			{Params.DVCE_SYS_MEM, SystemInfo.systemMemorySize.ToString()},
			{Params.DVCE_GRAPHICS_MEM, SystemInfo.graphicsMemorySize.ToString()},
        };
        AddDeviceParams(param);

		// These use Add, so AddStandardParams later fails on the same PLAYER_TUTORIAL_GROUP key;
		// its try/catch swallows that and the value set here stays.
		if (Session.HasProfile) {
			UserProfile profile = Session.Instance.Profile;
			param.Add(Params.PLAYER_TUTORIAL_GROUP, profile.Info.TutorialGroup.ToString());
			param.Add (Params.PLAYER_NAME, profile.Name);
			if (profile.Alliance != null) {
				param.Add(Params.ALLIANCE_NAME, profile.Alliance.Name);
			}
		}

		// A non-positive texture size is left out, so the key is present only for a real reading.
		int maxTextureSize = WolfDevice.GetMaxTextureSize ();
		if (maxTextureSize > 0) {
			param[Params.PERF_TIMING] = maxTextureSize.ToString();
		}

		AddEnhanceMaterials(param);

        TrackEvent(Events.APP_START, param);

		// The fingerprint is sent only when the CMS flag resolves to true; a missing flag counts
		// as false.
		if (ConfigUtils.Resolve(Config.Shared.feature.userFingerprinting, false)) {
			UserFingerPrintingUtils.SendFingerPrint();
		}
    }

	/// <summary>
	/// Adds the six elemental material totals when a profile exists; a null dictionary or no
	/// profile leaves everything unchanged. The pure balance is read from the Wildcard element
	/// type.
	/// </summary>
	static void AddEnhanceMaterials (Dictionary<string, string> dict)
	{
		if (dict != null && Session.HasProfile) {
			dict[Params.MATERIAL_FIRE_BALANCE] = Session.Instance.Profile.Inventory.GetTotalMaterialQuantity(TitanElementType.TitanElementFire).ToString();
			dict[Params.MATERIAL_LIGHTNING_BALANCE] = Session.Instance.Profile.Inventory.GetTotalMaterialQuantity(TitanElementType.TitanElementLightning).ToString();
			dict[Params.MATERIAL_ICE_BALANCE] = Session.Instance.Profile.Inventory.GetTotalMaterialQuantity(TitanElementType.TitanElementIce).ToString();
			dict[Params.MATERIAL_NATURE_BALANCE] = Session.Instance.Profile.Inventory.GetTotalMaterialQuantity(TitanElementType.TitanElementNature).ToString();
			dict[Params.MATERIAL_DEATH_BALANCE] = Session.Instance.Profile.Inventory.GetTotalMaterialQuantity(TitanElementType.TitanElementDeath).ToString();
			dict[Params.MATERIAL_PURE_BALANCE] = Session.Instance.Profile.Inventory.GetTotalMaterialQuantity(TitanElementType.TitanElementWildcard).ToString(); 
		}
	}

    /// <summary>
    /// Any exception while reading the OS string yields "unknown", so event building never fails
    /// here.
    /// </summary>
    public static string GetOS ()
    {
        try {
            return SystemInfo.operatingSystem;
        } catch {
            return "unknown";
        }
    }

    static string GetPlatform ()
    {
        return "android";
    }

    /// <summary>
    /// Runs once per frame for the life of the component. When accumulated time passes the
    /// interval, the interval is subtracted, not reset, so leftover time carries over. For example,
    /// 10.03 becomes 0.03. A single long frame still triggers at most one flush per frame.
    /// </summary>
    IEnumerator SendLoop_Coroutine ()
    {
        float timer = 0;
        while (true) {

            timer += Time.deltaTime;
						
            if (timer > POSTING_INTERVAL_SECS) {
                timer -= POSTING_INTERVAL_SECS;

                if(SDK.Initialised){
                   SDK.SendQueuedEvents();
                }
            }

            yield return null;
        }
    }
			
    /// <summary>
    /// Does nothing when the player id is empty. A second call after initialisation only updates
    /// the Swrve user id, so it can follow an account change.
    /// </summary>
    public void EnsureInit ()
    {
        string userId = Session.Instance.Profile.Clide;
        if (!string.IsNullOrEmpty(userId)) {

			if (!SDK.Initialised) {

				var config = AppConfig.Selected().swrveConfig;
                // With Swrve disabled in the app config the SDK never initialises, so every later
                // DoTrackEvent call returns early.
                if(!config.enabled){
                    Logger.InfoCh("analytics", "Swrve Disabled");
                    return;
                }

				Logger.InfoCh("analytics", "Init Swrve; GameID:",config.gameId,", userId: ",Session.Instance.Profile.Clide);

				Swrve.SwrveConfig swrveConfig = new Swrve.SwrveConfig();
				swrveConfig.AppVersion = "1.29.0.2082";
				swrveConfig.AutoDownloadCampaignsAndResources = false;
                swrveConfig.PushNotificationEnabled = false;
				swrveConfig.TalkEnabled = false;
				swrveConfig.UserId = userId;
                // Only after Init has run are the flush coroutine and first user-property update
                // started, since both depend on an initialised SDK.
                SDK.Init(this, config.gameId, config.apiKey, swrveConfig);
                SwrveLog.Verbose = false;
                // Started by method name, so renaming SendLoop_Coroutine would stop queued events
                // from being flushed.
                StartCoroutine("SendLoop_Coroutine");
                SendUserProperties();
            } else {
                SDK.UpdateUserId(userId);
            }
        }
    }

    /// <summary>
    /// Adds shared parameters into the given dictionary in place. Each value is read through a
    /// delegate so one failing lookup skips only its own key.
    /// </summary>
    public void AddStandardParams (Dictionary<string, string> parameters)
    {
        // Add additional cross-component parameters to all event messages
        //
        Action<string,Func<object>> add = (paramName, f) => 
        {
            // A null value or a key already in the dictionary adds nothing: Add throws on a
            // duplicate, and the catch swallows it, so values the caller set are kept.
            try 
            {
                object v = f();
                string str = null;
                if (v != null)
                {
                    str = v.ToString();
                }

                if(str != null)
                {
                    parameters.Add(paramName, str);
                }
            }
            // Most of the code is safe against nulls we still have some exceptions, whole point is best effort
            catch(Exception e)
            {}
        };

        {
            add(Params.CMS_VERSION, () => Config.Shared.version);
            add(Params.APP_INSTALL_TS, () => PlayerPrefs.GetString(Params.APP_INSTALL_TS));

            // Player fields are added only when both the profile and its world exist, because
            // several lookups depend on world data.
            var profile = Session.Instance.Profile;
            if(profile != null && profile.World != null)
            {
                // These won't be set until both profile and world have initialised
                add (Params.PLAYER_TUTORIAL_GROUP, () => profile.Info.TutorialGroup.ToString());
			    
                // The A/B test tracker group and name fields are read from the CMS globals and
                // sent only when they hold non-null values.
                Globals g = Config.GameHandle.Data.globals;
			    add (Params.PLAYER_AB_GROUP1, () => g.abTestTrackerGroup1);
			    add (Params.PLAYER_AB_GROUP2, () => g.abTestTrackerGroup2);
			    add (Params.PLAYER_AB_GROUP3, () => g.abTestTrackerGroup3);
			    add (Params.PLAYER_AB_GROUP4, () => g.abTestTrackerGroup4);
                add (Params.PLAYER_AB_NAME1, () => g.abTestTrackerName1);
                add (Params.PLAYER_AB_NAME2, () => g.abTestTrackerName2);
                add (Params.PLAYER_AB_NAME3, () => g.abTestTrackerName3);
                add (Params.PLAYER_AB_NAME4, () => g.abTestTrackerName4);

			add (Params.PLAYER_HONOUR, () => profile.Resources.Get (ResourceType.Honour));

			add (Params.IG_GOLD_BALANCE, () => profile.Resources.Get (ResourceType.Gold));
			add (Params.IG_GOLD_CAP, () => profile.Resources.GetCap (ResourceType.Gold));
            
                // Mithril balance and cap are sent only when the mithril feature flag resolves to
                // true.
                if(ConfigUtils.Resolve(Config.Features.mithril,false)){
                    add (Params.IG_MITHRIL_BALANCE,	()=>profile.Resources.Get(ResourceType.Mithril));
                    add (Params.IG_MITHRIL_CAP,     ()=>profile.Info.OwnedMithril);
                }

			add (Params.IG_PREMIUM_BALANCE, () => profile.Resources.Get (ResourceType.Premium));
			add (Params.IG_TOKEN_BALANCE, () => profile.Resources.Get (ResourceType.Stones));
			add (Params.IG_PLATINUM_BALANCE, () => profile.Resources.Get (ResourceType.Platinum));
			add (Params.IG_ONYX_BALANCE, () => profile.Resources.Get (ResourceType.Onyx));
            add (Params.CASTLE_LEVEL, () => profile.World.DefensiveOwner.CastleLevel);

			// Reports free builders over total builders. For example, 5 builders with 2 in use
			// gives "3/5".
			add (Params.IG_BUILDERS_AVAILABLE, () => (profile.EntitiesOwner.NumBuilders - profile.EntitiesOwner.NumBuildersInUse) + "/" + profile.EntitiesOwner.NumBuilders);
			
			add (Params.OFFENSIVE_SCORE, () => profile.Troops.OffensivePower);
			add (Params.DEFENSIVE_SCORE, () => profile.Troops.DefensivePower);

			// Alliance id and level are skipped when the player has no alliance, and the role is
			// skipped when there is no membership.
			if (profile.Alliance != null) {
                add (Params.ALLIANCE_ID, () => profile.Alliance.Id);
                add (Params.ALLIANCE_LEVEL, () => profile.Alliance.Info.TotalLevel);
            }

			if (profile.AllianceMembership != null) {
			    add (Params.PLAYER_ROLE, () => profile.AllianceMembership.Role.id);
			}

		}
	}
}

    /// <summary>
    /// Order matters: the feature check and the initialised check both return before any parameters
    /// are added, so a dropped event leaves the caller's dictionary unchanged.
    /// </summary>
    public void DoTrackEvent (string eventName, Dictionary<string, string> parameters)
    {
		if (!GameFeatures.Instance.Features_Analytics) {
			return;
		}

		Logger.InfoCh ("analytics", "Adding event " + eventName);

        if (!SDK.Initialised) {
            return;
        }
        
		AddStandardParams (parameters);

        // Buy and skip events need IG_ITEM, IG_CURRENCY_TYPE_SPEND, IG_CURRENCY_QUANTITY_SPEND and
        // IG_ITEM_QUANTITY in the dictionary, with both quantities numeric. A missing key or a
        // non-numeric quantity throws here. Each event is logged as a Swrve purchase and also as a
        // named event.
        if (eventName == Events.IG_BUY || eventName == Events.IG_SKIP) {
		    SDK.Purchase(parameters[Params.IG_ITEM], 
                        parameters[Params.IG_CURRENCY_TYPE_SPEND], 
                        Convert.ToInt32(parameters[Params.IG_CURRENCY_QUANTITY_SPEND]), 
		                Convert.ToInt32(parameters[Params.IG_ITEM_QUANTITY]));
            SDK.NamedEvent(eventName, parameters);
        } else if (eventName == Events.PVP_DEPLOY) {
            // Deploys are logged as a purchase of one unit of IG_ITEM at the given currency cost.
            SDK.Purchase(parameters[Params.IG_ITEM], 
                parameters[Params.IG_CURRENCY_TYPE_SPEND], 
                Convert.ToInt32(parameters[Params.IG_CURRENCY_QUANTITY_SPEND]), 
                1);
            SDK.NamedEvent(eventName, parameters);
        } else if (eventName == Events.IAP_CONSUME) {
            // A consumed IAP is logged as a purchase in "usd_cents" using IAP_SKU and
            // IAP_USD_CENTS, which must be present and numeric.
            SDK.Purchase(parameters[Params.IAP_SKU], 
                        "usd_cents", 
                        Convert.ToInt32(parameters[Params.IAP_USD_CENTS]), 
                        1);

			if(!ConfigUtils.Resolve(Config.Features.ivanHoeServerSwrveIap, false))
			{
				// NOTE: Purchases which do not have a real currency value will be ignored
				SDK.Iap(1, 
                        parameters[Params.IAP_SKU], 
                        Convert.ToDouble(parameters[Params.IAP_USD_CENTS])/100, 
                        "USD");
            }

			// The named event is skipped when the hercules flag resolves to true, leaving only the
			// purchase record above.
			if(!ConfigUtils.Resolve(Config.Features.herculesServerSwrveIapConsume, false))
			{
				SDK.NamedEvent(eventName, parameters);
			}
        } else {
            SDK.NamedEvent(eventName, parameters);
        }

        // Each tracked event also gives SendUserProperties a chance to send, subject to its
        // five-minute throttle.
        SendUserProperties();
    }

    /// <summary>
    /// Throttled by nextUserPropsSendTime, which is pushed forward before sending, so calls within
    /// five minutes of a send do nothing. The time check uses local time from DateTime.Now.
    /// </summary>
    public void SendUserProperties ()
    {
		if (!GameFeatures.Instance.Features_Analytics) {
			return;
		}
        if (DateTime.Now > nextUserPropsSendTime) {
            nextUserPropsSendTime = DateTime.Now.AddMinutes(USER_PROPS_INTERVAL_MINS);
            Dictionary<string, string> properties = new Dictionary<string, string>();
            AddStandardParams(properties);
            SDK.UserUpdate(properties);
        }
    }

	public static void RegisterDeviceToken(string deviceToken)
	{
		var instance = GetInstance ();
		// A token arriving before Swrve is initialised is not stored; it is simply dropped.
		if (!instance.SDK.Initialised) {
			return;
		}
		instance.SDK.RegistrationIdReceived(deviceToken);
	}

	/// <summary>
	/// Returns "building" for BuildingTemplate and its subclasses, and the runtime class name for
	/// every other template. A null template gives null.
	/// </summary>
	public static string GetIGGroup (EntityTemplate template)
	{
		if (template == null) {
			return null;
		}
        
		if (template is BuildingTemplate) {
			return "building";
		} else {
		    return template.GetType().Name;
		}
	}

	/// <summary>
	/// When Adjust is enabled, creates the Adjust object if needed and installs the response
	/// callback; a null callback is passed through as is.
	/// </summary>
	public static void AdjustInitialise (Action<ResponseData> callback = null)
	{
		if (IsAdjustEnabled()) {
			AppUtils.GetOrCreateStaticGameObject<Adjust> ("Adjust");
			Adjust.setResponseDelegate (callback);
		}
	}

	/// <summary>
	/// Calls the dictionary overload with no parameters; that overload checks the flag again and
	/// builds an empty dictionary.
	/// </summary>
	public static void AdjustTrackEvent (string eventName, Action<ResponseData> callback = null)
	{
		if (IsAdjustEnabled()) {
			AdjustTrackEvent (eventName, null, callback);
		}
	}


    /// <summary>
    /// Sends nothing when the name has no CMS token. Otherwise it replaces the global Adjust
    /// response delegate with this call's callback, which can be null, before tracking.
    /// </summary>
    public static void AdjustTrackEvent (string eventName, Dictionary<string, string> parameters, Action<ResponseData> callback = null)
    {
		if (IsAdjustEnabled()) {
		string eventToken = GetAdjustEventToken(eventName);
		if (!string.IsNullOrEmpty (eventToken)) {
			Adjust.setResponseDelegate (callback);

			if(parameters == null) {
				parameters = new Dictionary<string, string>();
			}

		   Adjust.trackEvent (eventToken, AppendCommonAdjustParameters (parameters));
		}
	}
	}

	/// <summary>
	/// With the default null event name no token is found, so nothing is sent.
	/// </summary>
	public static void AdjustTrackRevenue (double usdCents, string eventName = null)
	{
		if (IsAdjustEnabled()) {
			string eventToken = GetAdjustEventToken(eventName);
			if (!string.IsNullOrEmpty (eventToken)) {
				// amount = 100 will be interpreted as 1 USD
				Adjust.trackRevenue (usdCents, eventToken, AppendCommonAdjustParameters (new Dictionary<string, string>()));
			}
		}
	}

	/// <summary>
	/// Looks the name up in live config first and falls back to the baked config. Both configs must
	/// be loaded; if either is null, or the template or its token is missing, the result is null
	/// and callers send nothing.
	/// </summary>
	private static string GetAdjustEventToken(string eventName)
	{
		string token = null;

		if (Config.Shared != null && Config.SharedBaked != null && !string.IsNullOrEmpty (eventName)) {
			AdjustEventTemplate eventTemplate = Config.Shared.GetAdjustEventById (eventName) ?? Config.SharedBaked.GetAdjustEventById (eventName);
			if (eventTemplate != null) {
				// Drill into CMS to find the event token that corresponds to the event name specified
				token = ConfigUtils.Resolve (eventTemplate.token, (string)null);
			}
		}

		return token;
	}

	/// <summary>
	/// Mutates and returns the same dictionary. The "user" key is filled with the player id only
	/// when a profile exists and the caller has not set it already.
	/// </summary>
	public static Dictionary<string, string> AppendCommonAdjustParameters (Dictionary<string, string> parameters)
	{
		if (Session.HasProfile && !parameters.ContainsKey (Params.ADJUST_CLIDE)) {
			parameters.Add (Params.ADJUST_CLIDE, Session.Instance.Profile.Clide);
		}

		return parameters;
	}
	
	/// <summary>
	/// An absent flag resolves to false, so Adjust stays off unless the CMS turns it on.
	/// </summary>
	private static bool IsAdjustEnabled()
	{
		return ConfigUtils.Resolve(Config.Features.adjustTracking, false);
	}

	// Adbrix

	public static void AdBrixSetUserID(string userID)
	{
		AdBrixManager.SET_USERID(userID);
	}

	public static void AdBrixSetFirstTimeExperience(string eventName, string param = "")
	{
		Logger.InfoCh ("analytics", "AdBrixSetFirstTimeExperience - " + eventName);
		AdBrixManager.SET_FIRSTTIME_EXPERIENCE_EVENT (eventName, param);
	}

	public static void AdBrixSetRetenstionEvent(string eventName, string param = "")
	{
		AdBrixManager.SET_RETENTION_EVENT (eventName, param);
	}

    /// <summary>
    /// Requires a session profile for Clide. The install is reported as a normal Swrve event
    /// through TrackEvent, so the standard parameters are added and it is dropped if Swrve is not
    /// initialised.
    /// </summary>
    public static void ReportAdbrixTrackingParameter(string conversionID) {
        string clide = Session.Instance.Profile.Clide;

        string eventName = Analytics.Events.ADBRIX_INSTALL;
		Dictionary<string, string> parameters = new Dictionary<string, string> ();
        parameters.Add (Analytics.Params.ADBRIX_CLIDE, clide); 
		parameters.Add(Analytics.Params.PUBLISHER_NAME, "adbrix");

        parameters.Add(Analytics.Params.SUB_CAMPAIGN, conversionID);

        Analytics.TrackEvent (eventName, parameters);
    }

	///// Facebook Analytics (over Facebook SDK) /////

	public static void TrackFBEvent(string eventName, Dictionary<string, string> eventParams = null, float? valueToSum = null)
	{
		// The Facebook API takes object values, so the string map is copied into an object-valued
		// dictionary. A null input stays null.
		Dictionary<string, object> objectDict = null;

		if (eventParams != null) {
			objectDict = eventParams.ToDictionary (x => x.Key, x => (object)x.Value);
		}
			
		FB.AppEvents.LogEvent (eventName,
		                      valueToSum,
		                      objectDict);
		Logger.DebugCh ("analytics", "FB Event: " + eventName);
    }

	/// <summary>
	/// The amount is always reported in USD, with parameters converted the same way as in
	/// TrackFBEvent.
	/// </summary>
	public static void TrackFBPurchase(float amount, Dictionary<string, string> eventParams = null)
	{
		Dictionary<string, object> objectDict = null;

		if (eventParams != null) {
			objectDict = eventParams.ToDictionary (x => x.Key, x => (object)x.Value);
		}

		FB.AppEvents.LogPurchase (amount, "USD", objectDict);

		Logger.DebugCh ("analytics", "FB Purchase: " + amount.ToString() );
	}

}
