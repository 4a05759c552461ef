/*
 * Live-config item describing one points event: its texts and images, the stat and resource it
 * scores, feature flags, three pairs of time bounds, and arrays of drops and reward tiers. ReadKey
 * and Write map each field to a fixed key from 1 to 26, with the three enums stored as their
 * integer values. Unlike the drop items, Write emits every scalar even when empty, zero or false,
 * and each array whenever it is non-null.
 */
using raksha;
using com.torvinex.wolf.config;

namespace com.torvinex.wolf.liveconfig
{
    /// <summary>
    /// A timed points event from the live config: players score on statId while it runs. Times are
    /// Unix milliseconds; the visible window surrounds the event window, and drops have their own window.
    /// </summary>
    public class PointsEvent : RakshaItem
    {
        public string id = string.Empty;
        public string eventName = string.Empty;
        public string eventDescription = string.Empty;
        public string eventFlavor = string.Empty;
        /// <summary>
        /// Stored as an int; LeaderboardEventType has no explicit values, so Player is 0 and
        /// Kingdom 1.
        /// </summary>
        public LeaderboardEventType eventType;
        /// <summary>
        /// Also stored as an int, by declaration order: Draft 0, Staging 1, Live 2, Retired 3, so
        /// reordering LiveStatus changes the meaning of stored events.
        /// </summary>
        public LiveStatus liveStatus;
        public string statId = string.Empty;
        public ResourceType resourceType;
        public string customResourceVisual = string.Empty;
        public string scoreIcon_id = string.Empty;
        public string preEventBGImage = string.Empty;
        public string preEventFGImage = string.Empty;
        public bool hasLeaderboard;
        public bool hasTotaliser;
        public bool hasResourceDrop;
        public string dropRequirement = string.Empty;
        /// <summary>
        /// The times are unsigned, so 0 is the smallest value; nothing here checks that a start
        /// comes before its end or that the event window lies inside the visible one.
        /// </summary>
        public ulong visibleStartTime;
        public ulong visibleEndTime;
        public ulong eventStartTime;
        public ulong eventEndTime;
        public ulong dropStartTime;
        public ulong dropEndTime;
        /// <summary>
        /// The base drops; the two arrays below add amounts tied to a titan or to a boost.
        /// </summary>
        public ResourceDrop[] drops = new ResourceDrop[0];
        public AncientCurrencyDrop[] ancientAdditionalDrops = new AncientCurrencyDrop[0];
        public BoostCurrencyDrop[] boostAdditionalDrops = new BoostCurrencyDrop[0];
        /// <summary>The leaderboard's reward tiers, best first, as the server hands them out.</summary>
        public LeaderboardEventReward[] rewards = new LeaderboardEventReward[0];

        public PointsEvent() { }
        public PointsEvent(RakshaRoot root) : base(root) { }

        protected override void ReadKey(int _key, ProtoInput _input)
        {
            switch (_key)
            {
                case 1: id = _input.ReadString(); break;
                case 2: eventName = _input.ReadString(); break;
                case 3: eventDescription = _input.ReadString(); break;
                case 4: eventFlavor = _input.ReadString(); break;
                // These casts accept any int read, so a number outside the enum yields an unnamed
                // value rather than an error.
                case 5: eventType = (LeaderboardEventType)_input.ReadInt(); break;
                case 6: liveStatus = (LiveStatus)_input.ReadInt(); break;
                case 7: statId = _input.ReadString(); break;
                case 8: resourceType = (ResourceType)_input.ReadInt(); break;
                case 9: customResourceVisual = _input.ReadString(); break;
                case 10: scoreIcon_id = _input.ReadString(); break;
                case 11: preEventBGImage = _input.ReadString(); break;
                case 12: preEventFGImage = _input.ReadString(); break;
                case 13: hasLeaderboard = _input.ReadBool(); break;
                case 14: hasTotaliser = _input.ReadBool(); break;
                case 15: hasResourceDrop = _input.ReadBool(); break;
                case 16: dropRequirement = _input.ReadString(); break;
                case 17: visibleStartTime = _input.ReadUlong(); break;
                case 18: visibleEndTime = _input.ReadUlong(); break;
                case 19: eventStartTime = _input.ReadUlong(); break;
                case 20: eventEndTime = _input.ReadUlong(); break;
                case 21: dropStartTime = _input.ReadUlong(); break;
                case 22: dropEndTime = _input.ReadUlong(); break;
                // Each array read replaces the initial empty array with the decoded elements.
                case 23: drops = (ResourceDrop[])_input.ReadObjects(typeof(ResourceDrop)); break;
                case 24: ancientAdditionalDrops = (AncientCurrencyDrop[])_input.ReadObjects(typeof(AncientCurrencyDrop)); break;
                case 25: boostAdditionalDrops = (BoostCurrencyDrop[])_input.ReadObjects(typeof(BoostCurrencyDrop)); break;
                case 26: rewards = (LeaderboardEventReward[])_input.ReadObjects(typeof(LeaderboardEventReward)); break;
                default: _input.Skip(); break;
            }
        }

        public override void Write(ProtoOutput _output)
        {
            // Every scalar is written unconditionally, so even an empty string or a false flag
            // takes a key in the output; reading it back restores the same value.
            _output.Write(1, id);
            _output.Write(2, eventName);
            _output.Write(3, eventDescription);
            _output.Write(4, eventFlavor);
            _output.Write(5, (int)eventType);
            _output.Write(6, (int)liveStatus);
            _output.Write(7, statId);
            _output.Write(8, (int)resourceType);
            _output.Write(9, customResourceVisual);
            _output.Write(10, scoreIcon_id);
            _output.Write(11, preEventBGImage);
            _output.Write(12, preEventFGImage);
            _output.Write(13, hasLeaderboard);
            _output.Write(14, hasTotaliser);
            _output.Write(15, hasResourceDrop);
            _output.Write(16, dropRequirement);
            _output.Write(17, visibleStartTime);
            _output.Write(18, visibleEndTime);
            _output.Write(19, eventStartTime);
            _output.Write(20, eventEndTime);
            _output.Write(21, dropStartTime);
            _output.Write(22, dropEndTime);
            // Arrays are skipped only when null; an empty array is still written under its key.
            if (drops != null) _output.Write(23, drops);
            if (ancientAdditionalDrops != null) _output.Write(24, ancientAdditionalDrops);
            if (boostAdditionalDrops != null) _output.Write(25, boostAdditionalDrops);
            if (rewards != null) _output.Write(26, rewards);
        }
    }
}
