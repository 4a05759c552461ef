using System.Collections;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using raksha;


namespace com.torvinex.wolf.liveconfig
{
    /// <summary>The live config, cached as "liveconfig"; starts empty when nothing was cached or baked.</summary>
    public class LiveConfigHandle : ConfigHandle<LiveConfig>
    {
        public LiveConfigHandle(RakshaRoot root) : base(root)
        {
        }

        public override string Name
        {
            get { return "liveconfig"; }
        }

        /// <summary>Loads the cached live config ahead of use, falling back to an empty one.</summary>
        public IEnumerator PreloadLiveConfig()
        {
            if (Data == null)
            {
                Set(new LiveConfig(Root));
            }
            Logger.InfoCh(LogChannels.Config, "Live config", Data.version, "revision", Data.revision);
            yield break;
        }

        /// <summary>
        /// The bundles to offer now: published (staging too when debug), inside their time window,
        /// naming a bundle that gameConfig has, and whose requirement (if any) passes.
        /// </summary>
        public List<TimeLimitedBundle> GetBundlesToShow(GameConfig gameConfig, bool debug)
        {
            var result = new List<TimeLimitedBundle>();
            var data = Data;
            if (data == null || gameConfig == null)
            {
                return result;
            }
            ulong now = (ulong)ServerTime.Instance.GetCurrentTimeLong();
            foreach (var bundle in data.timeLimitedBundles)
            {
                if (bundle.liveStatus != LiveStatus.Live && !(debug && bundle.liveStatus == LiveStatus.Staging))
                    continue;
                if (now < bundle.startTime || now > bundle.endTime)
                    continue;
                if (gameConfig.GetInAppPurchaseBundleById(bundle.bundle) == null)
                    continue;
                var requirement = string.IsNullOrEmpty(bundle.requirement) ? null : gameConfig.GetRequirementById(bundle.requirement);
                if (requirement != null && !Requirements.Eval(requirement))
                    continue;
                result.Add(bundle);
            }
            return result;
        }
    }
}
