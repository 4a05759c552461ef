/*
 * Central access point for game, language, news and live configuration, each held in a handle
 * bound to the shared RakshaRoot. In headless sessions the game handle is kept per thread with its
 * own root, so threads read separate game data; otherwise every caller shares one handle. The
 * convenience properties go through GameHandle on each read, and several create a missing
 * sub-config on first access and store it in the current game data.
 */
using System;
using System.Collections.Generic;

using com.torvinex.wolf.config;
using com.torvinex.wolf.langconfig;
using com.torvinex.wolf.newsconfig;
using com.torvinex.wolf.liveconfig;

using raksha;
using raksha.Config;

public static class Config
{
    public static readonly RakshaRoot Root = new RakshaRoot();
    /// <summary>
    /// Holds one game handle per thread; only read or written when Session.IsHeadless is true.
    /// </summary>
    [ThreadStatic] private static GameConfigHandle _ThreadStaticGameHandle;
    private static readonly GameConfigHandle _GameHandle = new GameConfigHandle(Root);
    public static readonly LangConfigHandle LangHandle = new LangConfigHandle(Root);
    public static readonly NewsConfigHandle NewsHandle = new NewsConfigHandle(Root);
    public static readonly LiveConfigHandle LiveHandle = new LiveConfigHandle(Root);

    /// <summary>
    /// Clears only the calling thread's handle, so that thread's next GameHandle read builds a
    /// fresh one; outside headless mode it does nothing.
    /// </summary>
    public static void DropGameHandle()
    {
        if (Session.IsHeadless)
        {
            _ThreadStaticGameHandle = null;
        }
    }

    public static GameConfigHandle GameHandle
    {
        get
        {
            // Each thread's handle gets a new RakshaRoot rather than Root, keeping its game data
            // apart from the language, news and live handles.
            if (Session.IsHeadless)
            {
                if (_ThreadStaticGameHandle == null)
                    _ThreadStaticGameHandle = new GameConfigHandle(new RakshaRoot());
                return _ThreadStaticGameHandle;
            }
            else
            {
                return _GameHandle;
            }
        }
    }

    public static GameConfig Shared { get { return GameHandle.Data; } }
    public static GameConfig SharedBaked { get { return GameHandle.BakedConfig; } }
    public static LangConfig LangConfig { get { return LangHandle.Data; } }
    public static NewsConfig NewsConfig { get { return NewsHandle.Data; } }
    public static LiveConfig LiveConfig { get { return LiveHandle.Data; } }

    public static Globals Globals { get { return Shared.globals; } }
    public static DeviceConfig DeviceConfig {
        get {
            // Stored in the current game's globals, so it lasts as long as that GameConfig and is
            // created again after the game data is replaced.
            if (Shared.globals.deviceConfig == null) {
                Shared.globals.deviceConfig = new DeviceConfig (GameHandle.Root);
            }

            return Shared.globals.deviceConfig;
        }
    }

    public static VideoConfig VideoConfig { 
        get 
        { 
            if (Shared.videoConfig == null) 
            { 
                Shared.videoConfig = new VideoConfig(GameHandle.Root);             
            } 
            return Shared.videoConfig;
        } 
    }

    public static WatchConfig WatchConfig {
        get {
            if (Shared.watchConfig == null) {
                Shared.watchConfig = new WatchConfig(GameHandle.Root);
            }

            return Shared.watchConfig;
        }
    }

    public static BattleConfig WorldConfig { get { return Shared.battleConfig; } }
    public static UIConfig UIConfig { get { return Shared.uiConfig; } }
    public static FeatureConfig Features { get { return Shared.feature; } }

    public static void Unload()
    {
        Config.GameHandle.Set((GameConfig)null);
        Config.LangHandle.Set(null);
    }

    /// <summary>
    /// Reads the baked config rather than Data, as does GetUnityAssetById.
    /// </summary>
    public static ICollection<UnityAssetBundle> UnityAssetBundles { get { return SharedBaked.unityAssetBundles; } }

    public static UnityAsset GetUnityAssetById(string id)
    {
        return SharedBaked.GetUnityAssetById(id);
    }

    public static string GetDefaultVillageId()
    {
        // The result is built from the tutorial group, so group 2 gives "start-2-a"; with mocked
        // comms and override 3, "start3" is used instead, but only if that campaign level exists.
        var defaultLevelId = "start";

        // override start village based on player's ab test;
        string overrideLevelId = defaultLevelId + "-" + Config.Globals.abTestTrackerTutorialGroup + "-a";

        // allow test tool feature override
        if (DeviceSettings.MockedComms && GameFeatures.Instance.Features_OverrideTutorialGroup > 0) 
        {
            string testToolOverride = defaultLevelId + GameFeatures.Instance.Features_OverrideTutorialGroup;
            if (Config.Shared.GetCampaignLevelById(testToolOverride) != null) 
            {
                overrideLevelId = testToolOverride;
            }
        }

        return overrideLevelId;
    }
}
