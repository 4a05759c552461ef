/*
 * FeatureFlags is a plain set of tuning values and toggles for UI, battle, display, map camera,
 * purchases and plugins, each defaulted in its field initializer. GameFeatures exposes one shared
 * FeatureFlags object. Instance creates a default set on first access, and SetInstance replaces it
 * with a supplied one, ignoring null.
 */
using com.adjust.sdk;
using com.torvinex.wolf.plugin;
using Holoville.HOTween;
using UnityEngine;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.langconfig;

public class FeatureFlags
{
    /// <summary>
    /// Name prefixes group the fields by area. All fields are public and mutable, so a change made
    /// through Instance is seen by every other reader.
    /// </summary>
    public int UI_FeaturesUISize = 34;
    public bool Features_AskEmailAccess = false;
    public bool Features_Analytics = true;
    public bool Features_PersonalContests = true;
    public bool Features_Tutorial = true;
    public int Features_OverrideTutorialGroup = -1;
    public bool Features_ChatOnlineStatus = true;
    public bool Features_KingdomLeague = true;

    public bool Test_AlwaysShowLastReplay = false;
    public bool Test_LogAudio = false;
    public bool Test_StagingTimeLimitedBundle = false;
    public bool Test_DebugShopBundles = false;
    
    public bool GamePlay_WhosYourDaddy = false;
    public bool GamePlay_PowerOverwhelming = false;
    public bool GamePlay_PowerUnderwhelming = false;
    public int GamePlay_PathFindBudgetPerTick = 10;
    public int GamePlay_PathFindMinCost = 3;
    public int Battle_WallRepathfindRange = 5;
    public float Battle_BuildingDestroyShakeIntensity = 0.1f;
    public float Battle_BuildingDestroyShakeTime = 0.3f;
    public bool Battle_HealthBar = true;
    public float Battle_EndDelay = 5f;
    public bool Battle_ShowRaidableRemains = true;
    public bool Battle_ScoutingShowTitan = true;
    public float Battle_DeployRadiusOffsetY = 30;
    public bool Battle_TroopSelectPrefill = false;
    public bool Battle_CommandFromDraggingTroop = true;

    /// <summary>
    /// These three-state values default to DontCare rather than to true or false.
    /// </summary>
    public BooleanOrDontCare Display_60FPS = BooleanOrDontCare.DontCare;
    public bool Display_GreyBoxFallback = true;
    public bool Display_BattleEffects = true;
    public bool Display_Particles = true;
    public bool Display_Troops = true;
    public bool Display_Buildings = true;
    public bool Display_BuildingBasePlates = true;
    public bool Display_Walls = true;
    public bool Display_BuildingProps = true;
    public bool Display_Projectiles = true;
    public bool Display_UsePooling = true;
    public bool Display_Canvas = true;
    public BooleanOrDontCare Display_HighGeneralLOD = BooleanOrDontCare.DontCare;
    public BooleanOrDontCare Display_HighLightingLOD = BooleanOrDontCare.DontCare;
    public BooleanOrDontCare Display_HighWaterLOD = BooleanOrDontCare.DontCare;
    public bool Display_ViewRegisterModels = true;
    public bool Display_ViewEntities = true;
    public bool Display_DeployabilityGrid = true;
    public bool Display_WallBatching = true;
    public float Map_AllianceZoomThreshold_Role = 20.0f;
    public float Map_AllianceZoomThreshold_Project = 23.0f;
    public float Map_AllianceProjectZoomAmount = 14.0f;

    public float Map_WorldRegionZoomInOffset = 10.0f;
    public float Map_WorldRegionZoomInTime = 1.0f;
    public float Map_WorldRegionZoomOutTime = 1.0f;
    public float Map_WorldRegionOpenTimeFactor = 0.8f;
    public float Map_WorldRegionMoveInOffset = 0.0f;

    public float Map_WarCameraPanTime = 1f;
    public float Map_WarCameraZoomTime = 1f;
    public float Map_WarCameraZoomAmount = 19.0f;

    public float Map_WarCameraFirstTweenTime = 8;
    public float Map_WarCameraFocusOffset = 1.0f;
    /// <summary>
    /// Uses the easing enum from the HOTween library.
    /// </summary>
    public EaseType Map_WarCameraFirstTweenEaseType = EaseType.EaseInOutQuint;

    public bool IAP_ErrorBeforeServerConsumes = false;
    public bool IAP_ErrorAfterServerConsumes = false;
    public bool IAP_SimulateServerRejectConsume = false;

    public bool Plugins_AdjustDebug = false;
    /// <summary>
    /// The plugin log level uses the AdjustUtil.LogLevel enum and defaults to INFO.
    /// </summary>
    public AdjustUtil.LogLevel Plugins_AdjustLogLevel = AdjustUtil.LogLevel.INFO;
}



public class GameFeatures
{
    private static FeatureFlags _instance = null;
    public static FeatureFlags Instance
    {
        get
        {
            // Created on first read, so code that reads before SetInstance gets the field
            // defaults. A later SetInstance swaps the object, and references taken earlier keep
            // pointing to the old one.
            if (GameFeatures._instance == null)
            {
                GameFeatures._instance = new FeatureFlags();
            }

            return GameFeatures._instance;
        }
    }

    public static void SetInstance(FeatureFlags flags)
    {
        // A null argument is ignored, so the current flags stay in place.
        if (flags != null)
        {
            GameFeatures._instance = flags;
        }
    }
}
