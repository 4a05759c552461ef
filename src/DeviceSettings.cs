/*
 * Keeps device-level preferences as static properties over two key-value stores, Unity's
 * PlayerPrefs and EnvironmentPrefs, each keyed by the string constants below. Most properties are
 * thin get/set pairs that store booleans as 1 or 0 and fall back to a per-property default when
 * the key is absent. A few do more. The language getter caches its value in a static field and
 * keeps SALang.Culture in step. The early access code moves from PlayerPrefs to EnvironmentPrefs
 * on first read. The social login setters reset AuthLoginBy whenever a status changes.
 */
using System;
using Holoville.HOTween;
using UnityEngine;
using com.torvinex.rpc.userservice;
using com.torvinex.wolf.liveconfig;

public class DeviceSettings
{
    /// <summary>
    /// These are the key names each setting is saved under. Renaming one strands values already
    /// stored under the old name, so the property reads its default again.
    /// </summary>
    private const string Use_WIP_Prefabs_KEY = "Use_WIP_Prefabs";
    private const string SAVED_VILLAGE_NAME = "SavedVillageName";
    private const string TROOP_REQUEST_MESSAGE = "TroopRequestMessage";
    //old key - still present for legacy reasons
    private const string EARLY_ACCESS_CODE = "EarlyAccessCode";
    private const string TUTORIAL = "Tutorial";
    private const string DEV_LOGIN_KEY = "DeveloperLogin";
    private const string OFFLINE_MODE_KEY = "OfflineMode";
    private const string TILE_LOGGER_KEY = "TileLogger";
    private const string DEBUG_SHOP_KEY = "DebugShop";
    private const string GODE_MODE_KEY = "GodMode";
    private const string USE_WIP_CMS_KEY = "WIP_CMS";
    private const string LASTLAUNCHED_APP_VERSION = "AppVersion";
    private const string ADBRIX_CONVERSION_KEY = "AdBrixConversionKey";
    private const string LAST_ACTIVE_TIMED_THEMES = "LastActiveTimedThemes";
    private const string COMBAT_TEXTS = "CombatTexts";
    private const string BUFF_TEXTS = "BuffTexts";
    private const string HAS_REQUESTED_STARTUP_PERMISSIONS = "StartupPermissionsRequested";
    public const string REGISTRATION_TIMESTAMP = "RegistrationTimestamp";
    private const string CHAT_NOTIFICATION_BUBBLE = "ChatNotifyBubble";
    private const string SESSION_START_TIMESTAMP = "SessionStartTimestamp";
    private const string SESSION_LAST_SCREEN = "SessionLastScreen";
    private const string THEME_ENABLED_KEY = "ThemesEnabled";
    private const string VIDEO_ADS_ENABLED_KEY = "VideoAdsEnabled";
    private const string MUSIC_KEY = "Music";
    private const string SFX_KEY = "Sfx";
    private const string MUSIC_VOLUME_KEY = "MusicVolume";
    private const string SFX_VOLUME_KEY = "SfxVolume";

    public static bool SkipReqs = false;
    /// <summary>
    /// Raised by the ChatNotificationBubble setter after the new value is stored, on every
    /// assignment, even when the value is unchanged.
    /// </summary>
    public static event Action<bool> ChatNotificationBubbleChanged;

    public static bool UseWIPPrefabs
    {
        get { return false; }
    }

    public static bool DevLogin
    {
        get
        {
            int defaultValue = 0;
            // Any stored value above zero counts as on. With no key, the default 0 keeps developer
            // login off.
            return PlayerPrefs.GetInt(DEV_LOGIN_KEY, defaultValue) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(DEV_LOGIN_KEY, value ? 1 : 0);
        }
    }

    public static bool MockedComms
    {
        get
        {
            int defaultValue = 0;
            // Saved under the "OfflineMode" key, so the stored name does not match this property's
            // name.
            return PlayerPrefs.GetInt(OFFLINE_MODE_KEY, defaultValue) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(OFFLINE_MODE_KEY, value ? 1 : 0);
        }
    }

    public static string LastUsedTimedThemes//used to check if the themes have been changed on the client vs user preference
    {
        get { return PlayerPrefs.GetString(LAST_ACTIVE_TIMED_THEMES, string.Empty); }
        set { PlayerPrefs.SetString(LAST_ACTIVE_TIMED_THEMES, value); }
    }

    public static bool DebugShop
    {
        get
        {
            return PlayerPrefs.GetInt(DEBUG_SHOP_KEY, 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(DEBUG_SHOP_KEY, value ? 1 : 0);
        }
    }

    public static bool TileLogger
    {
        get
        {
            return PlayerPrefs.GetInt(TILE_LOGGER_KEY, 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(TILE_LOGGER_KEY, value ? 1 : 0);
        }
    }

    public static string SavedVillageName//used to track what test village was being used
    {
        // Reads "default" when no village name has been saved.
        get { return PlayerPrefs.GetString(SAVED_VILLAGE_NAME, "default"); }
        set { PlayerPrefs.SetString(SAVED_VILLAGE_NAME, value); }
    }

    public static string EarlyAccessCode//legacy method to migrate from playerprefs to environmentprefs
    {
        get
        {
            // Migrates only when EnvironmentPrefs lacks the code and PlayerPrefs has it. The value
            // is copied over and the PlayerPrefs copy deleted, so later reads skip this branch. If
            // EnvironmentPrefs already holds a code, any PlayerPrefs copy is left in place and
            // ignored.
            if (!EnvironmentPrefs.HasKey(EARLY_ACCESS_CODE) && PlayerPrefs.HasKey(EARLY_ACCESS_CODE))
            {
                var accessCode = PlayerPrefs.GetString(EARLY_ACCESS_CODE);
                PlayerPrefs.DeleteKey(EARLY_ACCESS_CODE);
                EnvironmentPrefs.SetString(EARLY_ACCESS_CODE, accessCode);
            }
            // The fallback passed for a missing key is null (default(string)), not an empty
            // string.
            return EnvironmentPrefs.GetString(EARLY_ACCESS_CODE, default(string));
        }
        set { EnvironmentPrefs.SetString(EARLY_ACCESS_CODE, value); }
    }

    public static string LastLaunchedAppVersion
    {
        // No fallback is passed, so before the first save Unity's PlayerPrefs returns an empty
        // string.
        get { return PlayerPrefs.GetString(LASTLAUNCHED_APP_VERSION); }
        set { PlayerPrefs.SetString(LASTLAUNCHED_APP_VERSION, value); }
    }

    public static string TroopRequestMessage//a template message to send when requesting extra troops
    {
        get { return EnvironmentPrefs.GetString(TROOP_REQUEST_MESSAGE, string.Empty); }
        set { EnvironmentPrefs.SetString(TROOP_REQUEST_MESSAGE, value); }
    }

    public static bool BuffTextEnabled
    {
        get { return PlayerPrefs.GetInt(BUFF_TEXTS, 0) > 0; }
        set { PlayerPrefs.SetInt(BUFF_TEXTS, (value ? 1 : 0)); }
    }

    public static bool CombatTextsEnabled
    {
        get { return PlayerPrefs.GetInt(COMBAT_TEXTS, 0) > 0; }
        set { PlayerPrefs.SetInt(COMBAT_TEXTS, (value ? 1 : 0)); }
    }

    public static long RegistrationTimestamp
    {
        get
        {
            // A missing key and a stored 0 both read as 0, so callers cannot tell them apart.
            if (EnvironmentPrefs.HasKey(REGISTRATION_TIMESTAMP) == false)
            {
                return 0L;
            }
            return EnvironmentPrefs.GetLong(REGISTRATION_TIMESTAMP, 0L);
        }
        set
        {
            EnvironmentPrefs.SetLong(REGISTRATION_TIMESTAMP, value);
        }
    }

    /// <summary>
    /// Cache of the resolved language code. While it is null or empty, the getter resolves the code
    /// again from PlayerPrefs.
    /// </summary>
    private static string _language;

    public static string Language
    {
        get
        {
            // Resolves only while the cache is empty. It takes the saved code first. If none was
            // saved, it uses the system locale key with "en" as fallback and saves that choice, so
            // later launches skip detection.
            if (string.IsNullOrEmpty(_language))
            {
                string value = PlayerPrefs.GetString("Language");
                _language = value;
                if (string.IsNullOrEmpty(_language))
                {
                    _language = LocaleKeyMap.GetSystemIso6391Key("en");
                    // A detected "zh-tw" is saved and used as "zh-hk". A "zh-tw" saved through the
                    // setter is not rewritten, because this branch runs only when nothing was
                    // saved.
                    if(_language == "zh-tw")
                    {
                        _language = "zh-hk";
                    }             

                    PlayerPrefs.SetString("Language", _language);
                }

                // Runs on each resolution, whether the code came from storage or detection, but
                // not on cached reads.
                UpdateCulture(_language);
            }
            return _language;
        }
        set
        {
            // Updates cache, storage and culture together. Assigning an empty string empties both
            // the cache and the saved value, so the next read detects the system locale again.
            _language = value;
            PlayerPrefs.SetString("Language", _language);
            UpdateCulture(_language);
        }
    }

    /// <summary>
    /// Changes SALang.Culture only when the code differs, case-insensitively, from the current
    /// culture's two-letter name. It prefers the device's current culture when that matches,
    /// otherwise the config's defaultCulture, and with no config entry it leaves the culture as it
    /// is. Example: "zh-hk" compared with a "zh" culture is unequal and can never match the current
    /// culture, so the config branch decides.
    /// </summary>
    private static void UpdateCulture(string languageCode)
    {
        var languageConfig = Config.LangConfig.GetLanguageById(languageCode);
        System.Globalization.CultureInfo culture = SALang.Culture;

        if ((languageCode != null) && culture.TwoLetterISOLanguageName.ToLower() != languageCode.ToLower())
        {
            if (System.Globalization.CultureInfo.CurrentCulture != null && System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == languageCode.ToLower())
            {
                SALang.Culture = System.Globalization.CultureInfo.CurrentCulture;
            }
            else if (languageConfig != null)
            {
                SALang.Culture = System.Globalization.CultureInfo.GetCultureInfo(languageConfig.defaultCulture);
            }
        }
    }

    public static bool LanguageChanged
    {
        // Stored as the presence of a non-empty string rather than an int: true writes "true", and
        // false deletes the key.
        get { return string.IsNullOrEmpty(PlayerPrefs.GetString("LanguageChanged")) == false; }
        set
        {
            if (value)
            {
                PlayerPrefs.SetString("LanguageChanged", "true");
            }
            else
            {
                PlayerPrefs.DeleteKey("LanguageChanged");
            }
        }
    }

    public static bool HasRequestedStartupPermissions
    {
        get { return PlayerPrefs.GetInt(HAS_REQUESTED_STARTUP_PERMISSIONS, 0) > 0; }
        set { PlayerPrefs.SetInt(HAS_REQUESTED_STARTUP_PERMISSIONS, (value ? 1 : 0)); }
    }

    public static string Country
    {
        get { return PlayerPrefs.GetString("Country"); }
        set { PlayerPrefs.SetString("Country", value); }
    }

    public static bool ChatNotificationBubble
    {
        // Defaults to shown (1) when nothing is saved.
        get { return EnvironmentPrefs.GetInt(CHAT_NOTIFICATION_BUBBLE, 1) > 0; }
        set
        {
            EnvironmentPrefs.SetInt(CHAT_NOTIFICATION_BUBBLE, (value ? 1 : 0));
            if (ChatNotificationBubbleChanged != null)
            {
                ChatNotificationBubbleChanged(value);
            }
        }
    }

    public static bool Tutorial
    {
        get
        {
            return EnvironmentPrefs.GetInt(TUTORIAL, 1) > 0;
        }
        set
        {
            EnvironmentPrefs.SetInt(TUTORIAL, (value ? 1 : 0));
        }
    }

    /// <summary>
    /// Held only in memory, not written to either store.
    /// </summary>
    static bool hideDebugHUD = false;
    public static bool HideDebugHUD
    {
        get { return hideDebugHUD; }
        set
        {
            // Only a real change refreshes the HUDs. FindObjectOfType returns one active loaded
            // instance of each type, and either HUD may be absent, hence the null checks.
            if (hideDebugHUD != value)
            {
                hideDebugHUD = value;
                var canvasHud = UnityEngine.Object.FindObjectOfType<CanvasHud>();
                if (canvasHud != null)
                {
                    canvasHud.RefreshDebugHUD();
                }
                var battleHud = UnityEngine.Object.FindObjectOfType<BattleHud>();
                if (battleHud != null)
                {
                    battleHud.RefreshDebugHUD();
                }
            }
        }
    }

    public static DateTime DailyCampaignPlayTime
    {
        get
        {
            // Persisted as a long of Unix-time seconds. An unset key is read as 0.
            var value = EnvironmentPrefs.GetLong("DailyCampaignFirstPlayTime", 0L);
            return DateUtils.UnixTimeStampSecondsToDateTime(value);
        }
        set
        {
            var secs = DateUtils.DateTimeToUnixMSTimestampSeconds(value);
            EnvironmentPrefs.SetLong("DailyCampaignFirstPlayTime", secs);
        }
    }

    public static int DailyCampaignSeenDayIndex
    {
        get
        {
            return EnvironmentPrefs.GetInt("DailyCampaignSeenDayIndex", 0);
        }
        set
        {
            EnvironmentPrefs.SetInt("DailyCampaignSeenDayIndex", value);
        }
    }

    public static int DailyCampaignEndDialogDayIndex
    {
        get
        {
            return EnvironmentPrefs.GetInt("DailyCampaignEndDialogDayIndex", 0);
        }
        set
        {
            EnvironmentPrefs.SetInt("DailyCampaignEndDialogDayIndex", value);
        }
    }

    public static long SessionScreenTimestamp
    {
        //0 value means the session is closed. Otherwise it stores timestamp of when the session starts.
        get
        {
            // Stored as text. A missing key or unparsable text both read as 0, meaning the session
            // is closed.
            if (PlayerPrefs.HasKey(SESSION_START_TIMESTAMP))
            {
                long date;
                string str = PlayerPrefs.GetString(SESSION_START_TIMESTAMP, "0");
                if (long.TryParse(str, out date))
                {
                    return date;
                }
            }

            return 0L;
        }
        set
        {
            // Zero or negative values delete the key instead of being stored, so assigning -5 also
            // reads back as 0.
            if (value > 0)
            {
                PlayerPrefs.SetString(SESSION_START_TIMESTAMP, value.ToString());
            }
            else
            {
                PlayerPrefs.DeleteKey(SESSION_START_TIMESTAMP);
            }
        }
    }

    public static string SessionLastScreen
    {
        get
        {
            return PlayerPrefs.GetString(SESSION_LAST_SCREEN);
        }
        set
        {
            // Null or empty deletes the key. Reads then get Unity's empty-string result.
            if (string.IsNullOrEmpty(value))
            {
                PlayerPrefs.DeleteKey(SESSION_LAST_SCREEN);
            }
            else
            {
                PlayerPrefs.SetString(SESSION_LAST_SCREEN, value);
            }
        }
    }

    /// <summary>
    /// Members are persisted as their int positions (0, 1, 2), so reordering or inserting members
    /// changes how saved statuses read back.
    /// </summary>
    public enum SocialStatus
    {
        LoginDisabled,  // gamecenter or facebook login isn't available on this platform
        LoginEnabled,   // user has selected to login with gamecenter or facebook
        Unknown,        // not authenticated yet
    }

    public static bool ThemesEnabled
    {
        get { return PlayerPrefs.GetInt(THEME_ENABLED_KEY, 1) > 0; }
        set { PlayerPrefs.SetInt(THEME_ENABLED_KEY, value ? 1 : 0); }
    }

    public static bool VideoAdsEnabled
    {
        get { return PlayerPrefs.GetInt(VIDEO_ADS_ENABLED_KEY, 1) > 0; }
        set { PlayerPrefs.SetInt(VIDEO_ADS_ENABLED_KEY, value ? 1 : 0); }
    }

    public static bool MusicEnabled
    {
        get { return PlayerPrefs.GetInt(MUSIC_KEY, 1) > 0; }
        set { PlayerPrefs.SetInt(MUSIC_KEY, value ? 1 : 0); }
    }

    public static bool SfxEnabled
    {
        get { return PlayerPrefs.GetInt(SFX_KEY, 1) > 0; }
        set { PlayerPrefs.SetInt(SFX_KEY, value ? 1 : 0); }
    }

    public static float MusicVolume
    {
        get
        {
            // The setters apply no range check, so whatever float is assigned is stored. Unset
            // volumes read 1.0.
            return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 1.0f);
        }
        set { PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, value); }
    }

    public static float SfxVolume
    {
        get
        {
            return PlayerPrefs.GetFloat(SFX_VOLUME_KEY, 1.0f);
        }
        set { PlayerPrefs.SetFloat(SFX_VOLUME_KEY, value); }
    }

    public static bool UseWipCms
    {
        get
        {
            return false;
        }
        set
        {
            PlayerPrefs.SetInt(USE_WIP_CMS_KEY, value ? 1 : 0);
        }
    }

    public static bool ShowPerformance
    {
        // Only exactly 1 counts as true here, unlike the > 0 checks used by other flags.
        get { return PlayerPrefs.GetInt("ShowPerformance", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("ShowPerformance", value ? 1 : 0);
            Logger.Info("ShowPerformance = " + DeviceSettings.ShowPerformance);
        }
    }

    public static SocialStatus GooglePlayStatus
    {
        get
        {
            // When the googlePlayLoginAndroid feature resolves false, this reports LoginDisabled
            // whatever is stored. Otherwise a missing key reads as Unknown.
            if (!ConfigUtils.Resolve(Config.Shared.feature.googlePlayLoginAndroid))
            {
                return SocialStatus.LoginDisabled;
            }

            return (SocialStatus)PlayerPrefs.GetInt("SocialStatus_GooglePlay", (int)SocialStatus.Unknown);  // no playerpref = unknown
        }
        set
        {
            // The comparison uses the getter. While the feature is off, setting LoginDisabled does
            // nothing, but any other value is stored and AuthLoginBy is reset, even though reads
            // keep returning LoginDisabled.
            if (value != GooglePlayStatus)
            {
                // Any status change writes UNKNOWN to AuthLoginBy, which also logs it.
                AuthLoginBy = LoginBy.UNKNOWN;
                PlayerPrefs.SetInt("SocialStatus_GooglePlay", (int)value);
            }
            Logger.Info("social", "SocialStatus_GooglePlay = " + GooglePlayStatus);
        }
    }

    public static SocialStatus GameCenterStatus
    {
        // Not gated by feature config. A missing key reads as LoginDisabled, not Unknown.
        get { return (SocialStatus)PlayerPrefs.GetInt("SocialStatus_GameCenter", (int)SocialStatus.LoginDisabled); }
        set
        {
            if (value != GameCenterStatus)
            {
                AuthLoginBy = LoginBy.UNKNOWN;
                PlayerPrefs.SetInt("SocialStatus_GameCenter", (int)value);
            }
            Logger.InfoCh("social", "SocialStatus_GameCenter = " + GameCenterStatus);
        }
    }

    public static SocialStatus FacebookStatus
    {
        get
        {
            // Gated by the facebookLoginAndroid feature. A missing key reads as LoginDisabled.
            if (!ConfigUtils.Resolve(Config.Shared.feature.facebookLoginAndroid))
            {
                return SocialStatus.LoginDisabled;
            }

            return (SocialStatus)PlayerPrefs.GetInt("SocialStatus_Facebook", (int)SocialStatus.LoginDisabled);
        }
        set
        {
            if (value != FacebookStatus)
            {
                AuthLoginBy = LoginBy.UNKNOWN;
                PlayerPrefs.SetInt("SocialStatus_Facebook", (int)value);
            }
            Logger.InfoCh("social", "SocialStatus_Facebook = " + DeviceSettings.FacebookStatus);
        }
    }

    public static LoginBy AuthLoginBy
    {
        // The ANDROID default applies only to an absent key. A stored UNKNOWN, as written by the
        // status setters, is read back as is.
        get { return (LoginBy)EnvironmentPrefs.GetInt("AuthLoginBy", (int)LoginBy.ANDROID); }  // must not be UNKNOWN
        set
        {
            EnvironmentPrefs.SetInt("AuthLoginBy", (int)value);
            Logger.InfoCh("config", "AuthLoginBy = " + DeviceSettings.AuthLoginBy);
        }
    }

    /// <summary>
    /// This and the two following credential strings live in EnvironmentPrefs, with null as the
    /// fallback. Each setter logs the value read back on the "config" channel.
    /// </summary>
    public static string AuthCinta
    {
        get { return EnvironmentPrefs.GetString("cinta", default(string)); }
        set
        {
            EnvironmentPrefs.SetString("cinta", value);
            Logger.InfoCh("config", "cinta = " + DeviceSettings.AuthCinta);
        }
    }

    public static string AuthClide
    {
        get { return EnvironmentPrefs.GetString("clide", default(string)); }
        set
        {
            EnvironmentPrefs.SetString("clide", value);
            Logger.InfoCh("config", "clide = " + DeviceSettings.AuthClide);
        }
    }

    public static string AuthUsername
    {
        get { return EnvironmentPrefs.GetString("username", default(string)); }
        set
        {
            EnvironmentPrefs.SetString("username", value);
            Logger.InfoCh("config", "username = " + DeviceSettings.AuthUsername);
        }
    }

    public static bool AuthLoginByPermanent
    {
        get { return EnvironmentPrefs.GetInt("AuthLoginByPermanent", 0) == 1; }
        set
        {
            EnvironmentPrefs.SetInt("AuthLoginByPermanent", value ? 1 : 0);
            Logger.InfoCh("social", "AuthLoginByPermanent = " + value);
        }
    }

    public static bool DebugTimelines
    {
        get { return PlayerPrefs.GetInt("DebugTimelines", 0) == 1; }
        set { PlayerPrefs.SetInt("DebugTimelines", value ? 1 : 0); }
    }
    
    public static string AdBrixConversionKey
    {
        get { return PlayerPrefs.GetString(ADBRIX_CONVERSION_KEY, string.Empty); }
        // "-1" and "0" are saved as an empty string, so they read back the same as no key.
        set { PlayerPrefs.SetString(ADBRIX_CONVERSION_KEY, (value.Equals("-1") || value.Equals("0"))? string.Empty: value); }
    }

    /// <summary>
    /// Counts as seen when the stored day for this project's key equals the day of its current
    /// startTime. A project given a startTime on a different day shows its alert again.
    /// </summary>
    public static bool HasSeenTempAllianceProjectAlert(com.torvinex.wolf.liveconfig.TemporaryAllianceProject tempProject)
    {
        string key = TempAllianceProjectAlertKey(tempProject.id);
        int day = TempAllianceProjectAlertDayRef (tempProject.startTime);

        return (PlayerPrefs.GetInt (key) == day);
    }

    public static void SetHasSeenTempAllianceProjectAlert(com.torvinex.wolf.liveconfig.TemporaryAllianceProject tempProject)
    {
        string key = TempAllianceProjectAlertKey(tempProject.id);
        int day = TempAllianceProjectAlertDayRef (tempProject.startTime);

        PlayerPrefs.SetInt(key, day);
    }

    /// <summary>
    /// One key per project id, in the form "tp_&lt;id&gt;_alert".
    /// </summary>
    private static string TempAllianceProjectAlertKey(string tempProjectId)
    {
        return "tp_" + tempProjectId + "_alert";
    }
    /// <summary>
    /// Treats startDate as milliseconds and truncates to whole days at 86,400,000 ms per day.
    /// Example: 172,900,000 gives 2, since 172,800,000 is exactly two days.
    /// </summary>
    private static int TempAllianceProjectAlertDayRef (ulong startDate)
    {
        return (int)(startDate / 86400000UL);
    }    
}
