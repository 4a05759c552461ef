/*
 * Fetches a per-platform JSON manifest that maps bundle ids to download URLs and keeps one
 * BundleStatus per id in bundleStates. Later requests download bundles through Unity's versioned
 * cache, and Load then pulls assets out of them. StartLoginLoadSequence fills bundleStates, and
 * every load path first resolves an id to a LOD-specific manifest name with
 * ResolveValidBundleName. LoadBundleTask loads a bundle's parent before the bundle itself, then
 * runs BundleStatus.DownloadTask. Nothing can be downloaded until the manifest has been processed,
 * which is why the post-login task polls HaveLoadedManifest before it starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.torvinex.wolf.config;
using Object = UnityEngine.Object;

public sealed class BundleLoader : MonoBehaviour
{
    public const string S3_ASSETS_ROOT = "https://assets.bundlehost.example";
    public const string S3_VERSION_URL = S3_ASSETS_ROOT + "/bundle-versions/{0}";
    public const string S3_CONTENT_URL = S3_ASSETS_ROOT + "/bundle-contents/{0}";

    /// <summary>
    /// Applied to Unity's disk cache in Awake; the product is 536,870,912 bytes.
    /// </summary>
    private const long MAX_CACHE_SIZE = 1024L * 1024 * 512; // 512MB

    /// <summary>
    /// Passed to both LoadFromCacheOrDownload and IsVersionCached, so a cached copy is reused only
    /// when the URL and this number both match; changing it forces every bundle to download again.
    /// </summary>
    private const int BUNDLE_CACHE_VERSION = 1;

    /// <summary>
    /// Per-bundle record built from a manifest entry; bundle stays null until a download succeeds,
    /// and downloader is non-null only while a request is pending.
    /// </summary>
    public class BundleStatus
    {
        public bool isLoading;
        public string id;
        public string url;
        public AssetBundle bundle;
        /// <summary>
        /// Derived from the manifest size in kilobytes, e.g. "2048" gives 2.0; it stays 0 when the
        /// size is missing or unparsable, which switches the display to percent-only text.
        /// </summary>
        public float bundleSizeMb;

        private WWW downloader;

        public Action<string> OnError;
        public Action<float, float> OnProgress; // progress, size

        /// <summary>
        /// Loops until bundle is set, so it returns at once if the bundle is already loaded. On
        /// success it keeps the bundle, disposes the request and pauses half a second. On failure
        /// it reports through OnError and analytics, disposes the request, and either retries after
        /// 3 seconds or, on the third failure, exits with bundle still null.
        /// </summary>
        public IEnumerator DownloadTask()
        {
            int attemptsLeft = 3;
            while (bundle == null)
            {
                // Reset on every attempt; progress never equals -1, so the first value of each new
                // request is always reported.
                float lastOnProgress = -1f;
                // A request left pending by an earlier, interrupted run is awaited instead of
                // being started a second time.
                if (downloader == null)
                {
                    Logger.LogCh("asset", "Download bundle started " + this.id);
                    downloader = WWW.LoadFromCacheOrDownload(url, BUNDLE_CACHE_VERSION);
                }
                else
                {
                    Logger.LogCh("asset", "Download bundle already on way " + this.id);
                }

                // The null check is repeated each frame because another DownloadTask running on
                // the same status can dispose and clear the shared downloader.
                while (downloader != null && !downloader.isDone)
                {
                    if (downloader.progress != lastOnProgress && OnProgress != null)
                    {
                        lastOnProgress = downloader.progress;

                        OnProgress(lastOnProgress, bundleSizeMb);
                    }
                    yield return null;
                }

                // Reached when a concurrent run has finished or failed first; the outer loop then
                // rechecks bundle.
                if (downloader == null)
                {
                    Logger.InfoCh("asset", "downloader is now null! " + id + " - bundle loaded? " + bundle);
                }
                else if (string.IsNullOrEmpty(downloader.error) && downloader.assetBundle != null)
                {
                    Logger.InfoCh("asset", "Download bundle finished " + this.id);
                    bundle = downloader.assetBundle;
                    if(downloader != null){
                        downloader.Dispose();
                        downloader = null;
                    }
                    yield return new WaitForSeconds(0.5f); // give time for the loader to release resources before the next download request
                }
                else
                {
                    if (OnError != null)
                    {
                        OnError(downloader.error);
                    }
                    Analytics.TrackEvent("bundle.error", new Dictionary<string, string>(){{"bundle_id", id}, {"bundle_error", downloader.error}});

                    if(downloader != null){
                        downloader.Dispose();
                        downloader = null;
                    }

                    // Three attempts in total: the first two failures retry, and the third gives
                    // up.
                    attemptsLeft--;
                    if (attemptsLeft == 0)
                    {
                        Logger.WarnCh("asset", "Download bundle failed giving up... " + this.id);
                        yield break;
                    }
                    Logger.WarnCh("asset", "Download bundle failed attempting again soon... " + this.id);
                    yield return new WaitForSeconds(3F);
                }
            }
        }

        /// <summary>
        /// A bundle whose download is still pending is skipped; unloadAll true also destroys
        /// objects already loaded from it.
        /// </summary>
        public void Unload(bool unloadAll = true)
        {
            if (downloader == null && bundle != null)
            {
                Logger.InfoCh("asset", "Unload bundle: " + id);
                bundle.Unload(unloadAll);
            }
        }
    }

    /// <summary>
    /// Holds the single auto-download run so that repeated calls return it rather than starting
    /// another.
    /// </summary>
    private Coroutine autoDownloadTask;

    /// <summary>
    /// Keys are manifest bundle names, already LOD-formatted, and values are BundleStatus stored as
    /// object and read back through GetBundleStatus. An empty dictionary means no manifest has been
    /// processed.
    /// </summary>
    private readonly Dictionary<string, object> bundleStates = new Dictionary<string, object>();

    /// <summary>
    /// True only while a manifest request is awaited; StartLoginLoadSequence will not restart the
    /// task during that window.
    /// </summary>
    private bool loadingManifest;

    private void Awake()
    {
        Caching.maximumAvailableDiskSpace = MAX_CACHE_SIZE;
    }

    /// <summary>
    /// The task is started by name so that StopCoroutine by name can end a previous run; returns
    /// null while a manifest request is in flight.
    /// </summary>
    public Coroutine StartLoginLoadSequence()
    {
        if (!loadingManifest)
        {
            StopCoroutine("LoginLoadSequenceTask");
            return StartCoroutine("LoginLoadSequenceTask");
        }
        return null;
    }

    private IEnumerator LoginLoadSequenceTask()
    {
        // Skips the download when bundles are disabled or a manifest has already filled
        // bundleStates; ResetDownloads clears it to allow a fresh fetch.
        if (!AppConfig.ASSET_BUNDLES || bundleStates.Count > 0)
        {
            yield break;
        }

        string manifestFilename = GetVersionFilenameForPlatform();
        string manifestContent = null;
        string errorMessage = string.Empty;

        int attempts = 3;
        string url = string.Format(S3_VERSION_URL, manifestFilename);
        // Up to three requests, 3 seconds apart; attempts is decremented in the condition, so the
        // logs report 2, 1 and then 0 remaining.
        while (attempts-- > 0)
        {
            Logger.LogCh("asset", "Load asset bundle manifest @ " + url);
            loadingManifest = true;
            WWW downloader = new WWW(url);
            yield return downloader;
            loadingManifest = false;

            if (string.IsNullOrEmpty(downloader.error))
            {
                errorMessage = string.Empty;
                manifestContent = downloader.text;
                break;
            }

            errorMessage = downloader.error;
            Logger.WarnCh("asset", "Failed to download from " + url + " attempts remaining: " + attempts + ": " + errorMessage);

            yield return new WaitForSeconds(3F);
        }

        // If all three attempts fail, manifestContent is still null, which sends processing to the
        // non-critical error path carrying the last error.
        ProcessManifestContent(manifestContent, errorMessage);
    }

    /// <summary>
    /// Adds a status for each new id. For an id already known under a different URL, it unloads the
    /// old bundle but keeps the objects already loaded from it, and clears the reference so the
    /// next load downloads again.
    /// </summary>
    private void ProcessManifestContent(string manifestContent, string errorMessage)
    {
        if (!string.IsNullOrEmpty(manifestContent) && string.IsNullOrEmpty(errorMessage))
        {
            // A reply beginning with '<' is markup, such as an error page, rather than JSON; it is
            // reported without touching bundleStates.
            if (manifestContent.StartsWith("<"))
            {
                App.Instance.Errors.ThrowNonCritical(Lang.Tran("error-bundle-manifest", "error", errorMessage, "Failed to get bundle manifest. Check network connection."));
                return;
            }

            try
            {
                BundleURL[] bundleInfos = JsonFx.Json.JsonReader.Deserialize<BundleURL[]>(manifestContent);

                foreach (BundleURL bundleInfo in bundleInfos)
                {
                    BundleStatus bundleStatus = GetBundleStatus(bundleInfo.id);
                    if (bundleStatus != null)
                    {
                        // if we have another URL for this bundle, unload the current version so the next load fetches the newest one
                        if (bundleStatus.url != bundleInfo.url)
                        {
                            Logger.InfoCh("asset", "Unloading previous bundle " + bundleInfo.id + " loaded from " + bundleStatus.url + ", as we have a new URL: " + bundleInfo.url);
                            if (bundleStatus.bundle != null)
                            {
                                bundleStatus.bundle.Unload(false);
                                bundleStatus.bundle = null;
                            }
                        }
                    }
                    else
                    {
                        int bundleSizeKb;
                        // TryParse leaves 0 on failure; for example, "3072" becomes 3.0 MB below.
                        int.TryParse(bundleInfo.size, out bundleSizeKb);
                        bundleStatus = new BundleStatus
                        {
                            id = bundleInfo.id,
                            url = bundleInfo.url,
                            bundleSizeMb = bundleSizeKb > 0 ? bundleSizeKb / 1024f : 0,
                        };

                        bundleStates[bundleStatus.id] = bundleStatus;
                    }
                    Logger.LogCh("asset", "Bundle status:", bundleInfo.id, "->", bundleInfo.url);
                }
            }
            catch (Exception e)
            {
                // Clearing every status makes HaveLoadedManifest false again, so a later login
                // sequence can retry.
                bundleStates.Clear();
                App.Instance.Errors.Throw(new ErrorIncident(ErrorDialog.NORMAL_ERROR, Lang.Tran("error-bundle-manifest", "error", errorMessage), e.Message + "\nJSON -> " + manifestContent));
            }
        }
        else
        {
            App.Instance.Errors.ThrowNonCritical(Lang.Tran("error-bundle-manifest", "error", errorMessage, "Failed to get bundle manifest. Check network connection."));
        }
    }

    private BundleStatus GetBundleStatus(string id)
    {
        object obj;
        bundleStates.TryGetValue(id, out obj);
        return obj as BundleStatus;
    }

    public bool HaveLoadedManifest()
    {
        return bundleStates.Count > 0;
    }

    /// <summary>
    /// Prefers the id formatted for the device's LOD. If that name is absent, it scans
    /// Constants.LodLevels from the last entry to the first and takes the first name present. If
    /// none is present, it returns the device-LOD name, which then misses in GetBundleStatus.
    /// </summary>
    private string ResolveValidBundleName(string bundleId)
    {
        string retName = LODUtils.FormatForLOD(bundleId, WolfDevice.GeneralLOD);

        if (!bundleStates.ContainsKey(retName))
        {
            ELODLevel[] lodLevels = Constants.LodLevels;
            for (int i = lodLevels.Length - 1; i >= 0; i--)
            {
                string newBundleName = LODUtils.FormatForLOD(bundleId, lodLevels[i]);

                if (bundleStates.ContainsKey(newBundleName))
                {
                    retName = newBundleName;
                    break;
                }
            }
        }

        return retName;
    }

    public Coroutine LoadRequiredPostLoginBundles()
    {
        return Session.Instance.StartCoroutine(LoadRequiredPostLoginBundlesTask());
    }

    /// <summary>
    /// A null config counts as core; core bundles are never downloaded or unloaded by this loader.
    /// </summary>
    public static bool IsBundleCore(UnityAssetBundle bundle)
    {
        return bundle == null || bundle.coreAndroid;
    }

    /// <summary>
    /// Polls every frame until the manifest is in place, then loads bundles one at a time, each
    /// behind a transition. It loads non-core bundles with a negative priority or a forced
    /// requirement that evaluates true, then the language's custom font bundle.
    /// </summary>
    private IEnumerator LoadRequiredPostLoginBundlesTask()
    {
        if (!AppConfig.ASSET_BUNDLES)
            yield break;

        if (!Session.HasProfile)
        {
            Debug.LogError("You need to call this after login.");
            yield break;
        }

        Logger.LogCh("asset", "LoadRequiredPostLoginBundlesTask");

        int loadCount = 0;
        while (!HaveLoadedManifest())
            yield return null;

        Session session = Session.Instance;

        foreach (UnityAssetBundle bundleConfig in Config.UnityAssetBundles)
        {
            string reqId = bundleConfig.forcedPostLoginRequirement_id;
            RequirementTemplate req = null;
            if (!string.IsNullOrEmpty(reqId))
                req = Config.Shared.GetRequirementById(reqId);

            if (!IsBundleCore(bundleConfig))
            {
                if (bundleConfig.autoDownloadPriority < 0 /* negative will always be downloaded */ || (req != null && Requirements.Eval(req)))
                {
                    loadCount++;
                    Logger.LogCh("asset", "LoadRequiredPostLoginBundlesTask: loading " + bundleConfig.id);
                    yield return session.StartCoroutine(LoadBundleWithDisplay(bundleConfig.id));
                }
            }
        }

        // After the font's bundle loads, the font asset is loaded, and if it yields an object, its
        // FontReplacementSet is applied.
        UnityAsset customFont = FontReplacementSet.GetCustomFont(DeviceSettings.Language);
        if (customFont != null)
        {
            loadCount++;
            yield return session.StartCoroutine(LoadBundleWithDisplay(ConfigUtils.GetBakedBundle(customFont).id));
            GameObject customFontObject = (GameObject)ResourceLoader.Instance.Load(customFont, true);
            if (customFontObject != null)
            {
                FontReplacementSet replacementSet = customFontObject.GetComponent<FontReplacementSet>();
                replacementSet.Replace();
            }
        }

        Logger.LogCh("asset", "LoadRequiredPostLoginBundlesTask ended, loaded " + loadCount + " bundles.");
    }

    /// <summary>
    /// Once set, autoDownloadTask is never cleared here, so later calls return the same coroutine
    /// even after it has finished.
    /// </summary>
    public Coroutine LoadAutoDownloadBundles()
    {
        if (autoDownloadTask != null)
            return autoDownloadTask;

        autoDownloadTask = App.Instance.StartCoroutine(LoadAutoDownloadBundlesTask());

        return autoDownloadTask;
    }

    private IEnumerator LoadAutoDownloadBundlesTask()
    {
        if (!AppConfig.ASSET_BUNDLES)
            yield break;

        Logger.Log("asset", "LoadAutoDownloadBundlesTask");

        // Only positive priorities are loaded here; negative ones belong to the post-login task,
        // and zero ones are left to on-demand loading.
        List<UnityAssetBundle> requiredBundles = Config.UnityAssetBundles.Where(b => b.autoDownloadPriority > 0 && !IsBundleCore(b)).ToList();

        // Ascending order, so priority 1 loads before priority 5.
        requiredBundles.Sort((a, b) => a.autoDownloadPriority - b.autoDownloadPriority);

        int completedBundles = 0;
        foreach (UnityAssetBundle bundle in requiredBundles)
        {
            // Sequential: each download finishes or gives up before the next starts, and the count
            // includes downloads that failed.
            yield return LoadBundle(bundle.id);
            completedBundles++;
        }

        Logger.Log("asset", "LoadAutoDownloadBundlesTask ended, loaded " + completedBundles);
    }

    /// <summary>
    /// With bundles disabled, this reports true so callers proceed without waiting.
    /// </summary>
    public bool IsBundleLoaded(string bundleId)
    {
        if (!AppConfig.ASSET_BUNDLES)
            return true;

        string realBundleId = ResolveValidBundleName(bundleId);
        BundleStatus status = GetBundleStatus(realBundleId);

        return status != null && status.bundle != null;
    }

    public Coroutine LoadBundle(string bundleId, Action<float, float> onProgress = null, Action<string> onError = null)
    {
        return StartCoroutine(LoadBundleTask(bundleId, onProgress, onError));
    }

    /// <summary>
    /// Core status comes from the baked config when one exists, falling back to the shared entry;
    /// only bundles marked canUnload are unloaded, and their statuses stay in bundleStates.
    /// </summary>
    public void UnloadBundles()
    {
        foreach (UnityAssetBundle bundle in Config.Shared.unityAssetBundles)
        {
            UnityAssetBundle bakedBundle = Config.SharedBaked.GetUnityAssetBundleById(bundle.id);
            if (!IsBundleCore(bakedBundle ?? bundle))
            {
                if (bundle.canUnload)
                {
                    string realBundleId = ResolveValidBundleName(bundle.id);
                    BundleStatus status = GetBundleStatus(realBundleId);

                    if (status != null)
                    {
                        status.Unload();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads the parent first with the same callbacks, unless the parent is the bundle itself, is
    /// core or is already loaded. A missing status is reported as an error, and an already loaded
    /// bundle needs nothing.
    /// </summary>
    private IEnumerator LoadBundleTask(string bundleId, Action<float, float> onProgress, Action<string> onError)
    {
        UnityAssetBundle bundleConfig = Config.SharedBaked.GetUnityAssetBundleById(bundleId);
        if (bundleConfig.parent != null && bundleConfig.parent.id != bundleId && !IsBundleCore(bundleConfig.parent))
        {
            string parentResolved = ResolveValidBundleName(bundleConfig.parent.id);
            BundleStatus parentStatus = GetBundleStatus(parentResolved);
            if (parentStatus == null || parentStatus.bundle == null)
            {
                yield return StartCoroutine(LoadBundleTask(bundleConfig.parent.id, onProgress, onError));
            }
        }

        string resolvedBundleId = ResolveValidBundleName(bundleId);

        BundleStatus status = GetBundleStatus(resolvedBundleId);
        if (status == null)
        {
            string errorStr = "CMS is referencing bundle '" + resolvedBundleId + "', which does not exist in manifest '1.29.0.2082' (or manifest not loaded yet?).";
            Logger.ErrorCh("resource", DontCareError.ERROR_BUNDLE_LOADING_FAILED, errorStr);
            if (onError != null)
            {
                onError(errorStr);
            }
        }
        else if (status.bundle == null)
        {
            Logger.InfoCh("resource", "Loading bundle " + bundleId + " as " + resolvedBundleId);
            // These assignments replace the callbacks of any earlier caller waiting on the same
            // status.
            status.OnProgress = onProgress;
            status.OnError = onError;
            yield return StartCoroutine(status.DownloadTask());
            // Adds one final error after DownloadTask has given up, on top of the per-attempt
            // OnError calls.
            if (status.bundle == null && onError != null)
            {
                onError("Failed to download bundle: " + resolvedBundleId);
            }
        }
    }

    /// <summary>
    /// Returns early when the bundle is already loaded. Otherwise it holds a transition lock for
    /// the whole load and releases it before reporting either onSuccess or a non-critical
    /// disconnected dialog.
    /// </summary>
    public IEnumerator LoadBundleWithDisplay(string bundleId, Action onSuccess = null)
    {
        if (IsBundleLoaded(bundleId))
            yield break;

        BundleStatus status = GetBundleStatus(ResolveValidBundleName(bundleId));
        // Without a status, the bundle is treated as uncached, so loading text is shown.
        bool isCached = (status != null) ? Caching.IsVersionCached(status.url, BUNDLE_CACHE_VERSION) : false;
        Transition.Lock transition = Transition.Show(TransitionType.AssetBundle);
        if (!isCached)
        {
            Transition.SetText(Lang.Tran("loading-bundle"));
        }

        bool success = true;
        yield return LoadBundle(bundleId, delegate(float progress, float totalMB)
        {
            // Cached loads keep the transition up without updating its text or progress.
            if (isCached) return;
            if (totalMB > 0f)
            {
                // For example, progress 0.25 with 8.0 MB shows 2.0 downloaded of 8.0.
                Transition.SetText(Lang.Tran("loading-bundle-size", new Dictionary<string, string>
                {
                    {"percent", StringUtils.Percent(progress)},
                    {"total", totalMB.ToString("0.0")},
                    {"downloaded", (totalMB*progress).ToString("0.0")},
                }, "Downloading [downloaded] of [total]MB"));
            }
            else
            {
                Transition.SetText(Lang.Tran("loading-bundle-percent", new Dictionary<string, string>
                {
                    {"percent", StringUtils.Percent(progress)},
                }, "Downloading [percent]%"));
            }
            Transition.SetProgress(progress);
        }, delegate(string errorStr) {
            // Any error report from the chain, including a parent bundle's, marks the whole load
            // as failed.
            success = false;
            Logger.WarnCh("asset", "Error downloading bundle with display: ", errorStr);
        });
        transition.Release();
        if (success)
        {
            Logger.InfoCh("asset", "LoadBundleWithDisplay success: " + bundleId);
            if (onSuccess != null)
                onSuccess();
        }
        else
        {
            App.Instance.Errors.ThrowNonCritical(Lang.Tran("dialog-disconnected", "Could not connect to server. Please check your internet connection."));
        }
    }

    /// <summary>
    /// Returns null for a missing asset or id. If the bundle is not loaded, it also flags a restart
    /// and throws a BundleLoadingIncident, unless softFailure is set; otherwise it loads the asset
    /// by its id and warns when the result is null.
    /// </summary>
    public Object Load(UnityAsset asset, ELODLevel lodLevel, bool softFailure = false)
    {
        if (asset == null || string.IsNullOrEmpty(asset.id))
            return null;

        string file = asset.id;
        string bundleId = ResolveValidBundleName(asset.bundle_id);

        BundleStatus status = GetBundleStatus(bundleId);
        if (status == null || status.bundle == null)
        {
            if (!softFailure)
            {
                Logger.Warn("Bundle '" + bundleId + "' has not been loaded to load '" + asset.id + "'! restarting...");
                App.Instance.Errors.RestartOnError = true;
                App.Instance.Errors.Throw(new BundleLoadingIncident(asset.bundle_id));
            }
            return null;
        }

        Object obj = status.bundle.Load(file);
        if (obj == null)
        {
            Logger.Warn("Bundle '" + bundleId + "' does not contain '" + asset.id + "'");
        }
        return obj;
    }

    /// <summary>
    /// A fixed prefix followed by the platform name, e.g. ending in "-android.txt" on Android.
    /// </summary>
    public static string GetVersionFilenameForPlatform()
    {
        return "1.29.0.2082-" + GetSimplePlatformString() + ".txt";
    }

    /// <summary>
    /// Only Android maps to its own name; every other platform falls to "ios".
    /// </summary>
    private static string GetSimplePlatformString()
    {
        string platformString = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.PS3:
            case RuntimePlatform.XBOX360:
            default:
                platformString = "ios";
                break;
            case RuntimePlatform.Android:
                platformString = "android";
                break;
        }
        return platformString;
    }

    /// <summary>
    /// Stops only coroutines owned by this component and clears all statuses, so the next login
    /// sequence fetches the manifest again; runs started on Session.Instance or App.Instance are
    /// unaffected.
    /// </summary>
    public void ResetDownloads()
    {
        StopAllCoroutines();
        loadingManifest = false;
        bundleStates.Clear();
    }
}
