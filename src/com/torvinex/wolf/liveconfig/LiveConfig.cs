/*
 * Config database gathering the live entry lists, each read and written as an object array under
 * keys 1 to 5, with revision, publish time, apply limit and version under keys 97 to 100. The
 * lookups by id scan their array with Array.Find and return the first entry whose id matches
 * exactly, or null.
 */
using System;
using raksha;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>
    /// Config published while the game runs: points events, shop chests, time-limited bundles and
    /// temporary alliance projects. Each publish raises revision; publishTimestamp is Unix ms.
    /// </summary>
    public class LiveConfig : RakshaDatabase
    {
        public string version = string.Empty;
        public ulong revision;
        public ulong publishTimestamp;
        /// <summary>
        /// Only stored and serialized here; nothing in this class reads it.
        /// </summary>
        public ulong maxSecondsToApplyConfig;
        public PointsEvent[] pointsEvents = new PointsEvent[0];
        public ShopChestConfig[] shopChests = new ShopChestConfig[0];
        public TimeLimitedBundle[] timeLimitedBundles = new TimeLimitedBundle[0];
        public TemporaryAllianceProject[] temporaryAllianceProjects = new TemporaryAllianceProject[0];
        /// <summary>
        /// Unlike the four arrays above, timed themes have no lookup by id.
        /// </summary>
        public TimedTheme[] timedThemes = new TimedTheme[0];

        public LiveConfig() { }
        public LiveConfig(RakshaRoot root) : base(root) { }

        public override string GetVersion() { return version; }
        public override void SetVersion(string ver) { version = ver; }

        /// <summary>
        /// Matching uses ==, so it is exact and case-sensitive, unlike the language lookup in
        /// LangConfig.
        /// </summary>
        public PointsEvent GetPointsEventById(string id) { return Array.Find(pointsEvents, e => e.id == id); }
        public ShopChestConfig GetShopChestById(string id) { return Array.Find(shopChests, e => e.id == id); }
        public TimeLimitedBundle GetTimeLimitedBundleById(string id) { return Array.Find(timeLimitedBundles, e => e.id == id); }
        public TemporaryAllianceProject GetTemporaryAllianceProjectById(string id) { return Array.Find(temporaryAllianceProjects, e => e.id == id); }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                // Each case assigns a newly read array in place of the initial empty one.
                case 1: pointsEvents = (PointsEvent[])_input.ReadObjects(typeof(PointsEvent)); break;
                case 2: shopChests = (ShopChestConfig[])_input.ReadObjects(typeof(ShopChestConfig)); break;
                case 3: timeLimitedBundles = (TimeLimitedBundle[])_input.ReadObjects(typeof(TimeLimitedBundle)); break;
                case 4: temporaryAllianceProjects = (TemporaryAllianceProject[])_input.ReadObjects(typeof(TemporaryAllianceProject)); break;
                case 5: timedThemes = (TimedTheme[])_input.ReadObjects(typeof(TimedTheme)); break;
                case 97: revision = _input.ReadUlong(); break;
                case 98: publishTimestamp = _input.ReadUlong(); break;
                case 99: maxSecondsToApplyConfig = _input.ReadUlong(); break;
                case 100: version = _input.ReadString(); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            if (pointsEvents != null) _output.Write(1, pointsEvents);
            if (shopChests != null) _output.Write(2, shopChests);
            if (timeLimitedBundles != null) _output.Write(3, timeLimitedBundles);
            if (temporaryAllianceProjects != null) _output.Write(4, temporaryAllianceProjects);
            if (timedThemes != null) _output.Write(5, timedThemes);
            // These three numbers are written even when zero, unlike the version, which is skipped
            // when empty.
            _output.Write(97, revision);
            _output.Write(98, publishTimestamp);
            _output.Write(99, maxSecondsToApplyConfig);
            if (!string.IsNullOrEmpty(version)) _output.Write(100, version);
        }
    }
}
