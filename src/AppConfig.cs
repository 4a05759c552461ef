using System.Collections.Generic;
using UnityEngine;
using com.torvinex.network;
using com.torvinex.logging;

/// <summary>
/// Client-side settings for different app builds.
/// </summary>
public static class AppConfig
{
    public const string APP_VERSION = "1.29.0.2082";
    public static string Version { get { return APP_VERSION; } }

    public const string DEFAULT_ENVIRONMENT = "alpha";

    public const string BUNDLE_ID  =  "com.example.shadowsouls";
    public const string OBB_PATH = "";
    public const string GOOGLE_PLAY_PUBLIC_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    public static bool ASSET_BUNDLES = true;
    public const string ADBRIX_APP_KEY = "YOUR_ADBRIX_APP_KEY";
    public const string ADBRIX_HASH_KEY = "YOUR_ADBRIX_HASH_KEY";
    public const string FYBER_APP_ID = "YOUR_FYBER_APP_ID";
    public const string FYBER_SECURITY_TOKEN = "YOUR_FYBER_SECURITY_TOKEN";
    public const string ADJUST_APP_TOKEN = "YOUR_ADJUST_APP_TOKEN";
	public const bool ADJUST_DEBUG = false;

    public class EnvConfig
    {
        public NetworkConfiguration networkConfig = new NetworkConfiguration();
        public SwrveConfig swrveConfig = new SwrveConfig();
        public string watchApiUrl = null;
        public string group = "live";
        public string logEnv = "int";
        public string cmsDownloadUrl = "http://cms.wolf.example/int/cms/[CONFIG]/active/";


		public EnvConfig(){
			networkConfig.logger = new comms.NetworkLogger();
			networkConfig.retryCount = Config.Shared.globals.networkRetryCount;
			networkConfig.retryWaitTime = Config.Shared.globals.networkRetryWaitTime;
		}
    }

    public class SwrveConfig
    {
        public bool enabled = true;
        public int gameId = 0;
        public string apiKey = "YOUR_SWRVE_API_KEY";
    }

    public static string GOOGLE_AUTH_CLIENT_ID = "YOUR_GOOGLE_AUTH_CLIENT_ID";

    public static bool REQUIRE_ACCESS_CODE
    {
        get
        {
            return false;
        }
    }

	public static string DEVICE_TYPE {
		get {
			#if IOS 
				return "iosdevice";
			#else
				return "android-enterprise";
			#endif
		}
	}
	
    public static Dictionary<string, EnvConfig> envConfigs = new Dictionary<string, EnvConfig>();

    static AppConfig()
    {
        InitEnvConfigs();
    }

    public static EnvConfig Selected()
    {
        string environment = EnvironmentPrefs.environment;
        if (!envConfigs.ContainsKey(environment))
        {
            environment = DEFAULT_ENVIRONMENT;
            EnvironmentPrefs.environment = environment;
        }

        return envConfigs[environment];
    }

    public static void InitEnvConfigs()
    {
        envConfigs.Clear();

        var cfg = new EnvConfig();
        envConfigs["local"] = cfg;
        cfg.networkConfig.host = "localhost";
        cfg.networkConfig.port = 8000;
        cfg.networkConfig.useSsl = false;
        cfg.swrveConfig.enabled = false;
        cfg.logEnv = "int";
        cfg.group = "test";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/int/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["int"] = cfg;
        cfg.networkConfig.host = "gateway.int.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "int";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/int-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/int/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["qa"] = cfg;
        cfg.networkConfig.host = "gateway.qa.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "qa";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/qa-watch/api/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/qa/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["sandbox"] = cfg;
        cfg.networkConfig.host = "gateway.sandbox.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "sandbox";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/sandbox-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/sandbox/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["content"] = cfg;
        cfg.networkConfig.host = "gateway.content.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "content";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/content-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/content/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["external"] = cfg;
        cfg.networkConfig.host = "gateway.external.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "external";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/external-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/external/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["staging"] = cfg;
        cfg.networkConfig.host = "gateway.staging.wolf.example";
        cfg.swrveConfig.enabled = false;
        cfg.logEnv = "staging";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/staging-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/staging/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["payments"] = cfg;
        cfg.networkConfig.host = "gateway.payments.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "payments";
        cfg.group = "test";
        cfg.watchApiUrl = "https://api.wolf.example/payments-watch/v1/";

        cfg = new EnvConfig();
        envConfigs[DEFAULT_ENVIRONMENT] = cfg;
        cfg.networkConfig.host = "gateway.alpha.wolf.example";
        cfg.swrveConfig.apiKey = "YOUR_SWRVE_ALPHA_API_KEY";
        cfg.swrveConfig.gameId = 0;
        cfg.logEnv = "alpha";
        cfg.group = "alpha";
        cfg.watchApiUrl = "https://api.wolf.example/alpha-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/alpha/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["review"] = cfg;
        cfg.networkConfig.host = "gateway.review.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = false;
        cfg.logEnv = "review";
        cfg.group = "live";
        cfg.watchApiUrl = "https://api.wolf.example/review-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/review/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["preprod"] = cfg;
        cfg.networkConfig.host = "gateway.preprod.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.logEnv = "preprod";
        cfg.group = "live";
        cfg.watchApiUrl = "https://api.wolf.example/preprod-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/preprod/cms/[CONFIG]/active/";

        cfg = new EnvConfig();
        envConfigs["rivalkingdoms"] = cfg;
        cfg.networkConfig.host = "gateway.wolf.example";
        cfg.networkConfig.port = 443;
        cfg.networkConfig.useSsl = true;
        cfg.swrveConfig.enabled = true;
        cfg.swrveConfig.apiKey = "YOUR_SWRVE_PROD_API_KEY";
        cfg.swrveConfig.gameId = 0;
        cfg.logEnv = "prod";
        cfg.group = "live";
        cfg.watchApiUrl = "https://api.wolf.example/prod-watch/v1/";
        cfg.cmsDownloadUrl = "http://cms.wolf.example/prod/cms/[CONFIG]/active/";
    }
}
