// The game-server stand-in's work on what a player keeps of its own settings and small dealings: the switches set (added to
// those it has), the purchase timelines (replaced as sent, of timelines and steps of the config), the rate-game and push
// prompt times and the rooster values (of the game's rooster types), all kept on the player so its next Sync gives them
// back; the latency reports gathered per request type; the push device registered; the Facebook friends who play here,
// answered as the tavern's friends with the player itself, and the tavern's platinum collected from them once per refresh
// interval for at most what their castle level gives; the watch accessory's token; and a chest's possible rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

namespace GameServerStub
{
    internal static class PlayerSettingsWork
    {
        /// <summary>How long a watch accessory token lasts (this stand-in's choice: a day).</summary>
        private const long WatchTokenMs = 86400000L;

        private class Latency
        {
            public int count, min = int.MaxValue, max;
            public long totalMs;
        }

        /// <summary>Each player's round-trip times, gathered from its reports, by request type.</summary>
        private static readonly Dictionary<Account, Dictionary<string, Latency>> latencies = new Dictionary<Account, Dictionary<string, Latency>>();
        /// <summary>Each player's registered push device: its type and token.</summary>
        private static readonly Dictionary<Account, KeyValuePair<string, string>> devices = new Dictionary<Account, KeyValuePair<string, string>>();
        /// <summary>Each player's Facebook friends who play here, as it last sent them.</summary>
        private static readonly Dictionary<Account, FacebookFriendTO[]> friends = new Dictionary<Account, FacebookFriendTO[]>();
        /// <summary>When each player last collected the tavern's platinum from each friend, by the friend's clide.</summary>
        private static readonly Dictionary<Account, Dictionary<string, long>> harvests = new Dictionary<Account, Dictionary<string, long>>();
        /// <summary>Each player's watch accessory token.</summary>
        private static readonly Dictionary<Account, RespWatchAccessoryToken> watchTokens = new Dictionary<Account, RespWatchAccessoryToken>();

        /// <summary>The times are added to those of the player's earlier reports.</summary>
        internal static string LatencyReport(Account acc, ReqLatencyReport r)
        {
            int n = r.keys.Length;
            if (r.counts.Length != n || r.averageMs.Length != n || r.minMs.Length != n || r.maxMs.Length != n) return "a latency report's lists differ in length";
            Dictionary<string, Latency> stats;
            if (!latencies.TryGetValue(acc, out stats)) latencies[acc] = stats = new Dictionary<string, Latency>();
            for (int i = 0; i < n; i++)
            {
                if (r.counts[i] <= 0) continue;
                Latency s;
                if (!stats.TryGetValue(r.keys[i], out s)) stats[r.keys[i]] = s = new Latency();
                s.count += r.counts[i];
                s.totalMs += (long)r.averageMs[i] * r.counts[i];
                s.min = Math.Min(s.min, r.minMs[i]);
                s.max = Math.Max(s.max, r.maxMs[i]);
            }
            Console.WriteLine("  " + acc.clide + " latency: " + string.Join(", ", stats.Select(p => p.Key + " " + p.Value.count + "x avg " + p.Value.totalMs / p.Value.count
                + " ms (" + p.Value.min + "-" + p.Value.max + ")")));
            return null;
        }

        internal static string RegisterDevice(Account acc, ReqRegisterDevice r)
        {
            if (string.IsNullOrEmpty(r.deviceToken)) return "no device token";
            devices[acc] = new KeyValuePair<string, string>(r.deviceType, r.deviceToken);
            Console.WriteLine("  " + acc.clide + " registered a " + r.deviceType + " device for push");
            return null;
        }

        /// <summary>Switches set are added to those the player has (the client sends the ones it newly set).</summary>
        internal static string UpdateSwitches(Account acc, ReqUpdateSwitches u)
        {
            if (u.switches.Any(string.IsNullOrEmpty)) return "a blank switch";
            var extra = acc.player.profileExtra;
            extra.switches = extra.switches.Union(u.switches).ToArray();
            Console.WriteLine("  " + acc.clide + " switches: " + string.Join(", ", extra.switches));
            return null;
        }

        /// <summary>The player's timelines become those sent, as the client's SetInAppPurchaseTimelinesCommand keeps them.</summary>
        internal static string SetInAppPurchaseTimelines(Account acc, ReqSetInAppPurchaseTimelines s)
        {
            foreach (var status in s.timers)
            {
                var timeline = Config.Shared.GetInAppPurchaseBundleTimelineById(status.timelineId);
                if (timeline == null) return "no purchase timeline " + status.timelineId;
                // A finished timeline has no step.
                if (!string.IsNullOrEmpty(status.timelineStepId) && !timeline.steps_id.Contains(status.timelineStepId)) return "no step " + status.timelineStepId + " in timeline " + timeline.id;
            }
            if (s.timers.GroupBy(t => t.timelineId).Any(g => g.Count() > 1)) return "a purchase timeline sent twice";
            acc.player.profileExtra.timelineStatuses = s.timers.ToArray();
            Console.WriteLine("  " + acc.clide + " timelines: " + string.Join(", ", s.timers.Select(t => t.timelineId + " at " + (t.timelineStepId ?? "its end"))));
            return null;
        }

        internal static void UpdatePushNotificationTimes(Account acc, ReqUpdatePushNotificationTimes u)
        {
            acc.player.profileExtra.pushNotificationConfirmedTime = u.pushNotificationConfirmedTime;
            acc.player.profileExtra.pushNotificationDismissedTime = u.pushNotificationDismissedTime;
            Console.WriteLine("  " + acc.clide + " push prompt confirmed " + u.pushNotificationConfirmedTime + ", dismissed " + u.pushNotificationDismissedTime);
        }

        internal static void UpdateRateGame(Account acc, ReqUpdateRateGame u)
        {
            var extra = acc.player.profileExtra;
            extra.rateGameConfirmedTime = u.rateGameConfirmedTime;
            extra.rateGameDismissedTime = u.rateGameDismissedTime;
            extra.rateGameClientVersion = u.rateGameClientVersion;
            Console.WriteLine("  " + acc.clide + " rate prompt confirmed " + u.rateGameConfirmedTime + " (version " + u.rateGameClientVersion + "), dismissed " + u.rateGameDismissedTime);
        }

        /// <summary>Each value sent replaces the rooster's own; a rooster the game has no type for is refused.</summary>
        internal static string UpdateRoosters(Account acc, ReqUpdateRoosters u)
        {
            RoosterType type;
            if (u.roosters.Contains(null)) return "a blank rooster";
            var unknown = u.roosters.FirstOrDefault(r => !Enum.TryParse(r.roosterId, out type));
            if (unknown != null) return "no rooster " + unknown.roosterId;
            var player = acc.player;
            foreach (var rooster in u.roosters)
            {
                var kept = player.roosters.FirstOrDefault(r => r.roosterId == rooster.roosterId);
                if (kept == null) player.roosters = player.roosters.Concat(new[] { kept = new RoosterDataTO { roosterId = rooster.roosterId } }).ToArray();
                kept.roosterValue = rooster.roosterValue;
            }
            Console.WriteLine("  " + acc.clide + " roosters: " + string.Join(", ", player.roosters.Select(r => r.roosterId + " " + r.roosterValue)));
            return null;
        }

        /// <summary>
        /// The friends sent who play here are kept; the answer is the tavern's list: the player itself first, then those
        /// friends up to the config's server limit, each with its castle level, last collection and last time online.
        /// </summary>
        internal static void UpdateFriends(Account acc, List<Account> accounts, ReqUpdateFriends u, RespUpdateFriends resp)
        {
            friends[acc] = u.facebookFriends.Where(f => f != null && f.clide != acc.clide && accounts.Any(a => a.clide == f.clide))
                .GroupBy(f => f.clide).Select(g => g.First()).ToArray();
            resp.friends = Friends(acc, accounts);
            Console.WriteLine("  " + acc.clide + " has " + friends[acc].Length + " friends playing");
        }

        private static FriendsCollectionTO Friends(Account acc, List<Account> accounts)
        {
            var cfg = Config.Shared.globals.friendConfig ?? new FriendConfig();
            var list = new List<FriendTO> { Friend(acc, acc, acc.facebookId, string.Empty) };
            FacebookFriendTO[] known;
            if (friends.TryGetValue(acc, out known))
            {
                foreach (var f in known.Take(Math.Max(0, cfg.serverFriendsLimit)))
                {
                    list.Add(Friend(acc, accounts.Find(a => a.clide == f.clide), f.facebookId, f.facebookName));
                }
            }
            return new FriendsCollectionTO { friends = list.ToArray(), lastRefreshTime = Program.Now() };
        }

        private static FriendTO Friend(Account acc, Account friend, string facebookId, string facebookName)
        {
            return new FriendTO
            {
                clide = friend.clide, name = friend.player.profile.name, flag = friend.player.profile.flag, facebookId = facebookId, facebookName = facebookName,
                castleLevel = CastleLevel(friend.player.villageLayout), lastHarvestTime = LastHarvest(acc, friend.clide), lastOnlineTime = friend.lastSeen
            };
        }

        private static long LastHarvest(Account acc, string clide)
        {
            Dictionary<string, long> times;
            long time;
            return harvests.TryGetValue(acc, out times) && times.TryGetValue(clide, out time) ? time : 0;
        }

        /// <summary>The level of the village's castle, 1 without one.</summary>
        private static int CastleLevel(VillageLayout layout)
        {
            var castle = layout.entities.Select(e => Config.Shared.GetBuildingById(e.entityId)).FirstOrDefault(b => b != null && b.type == BuildingType.Castle);
            return castle != null ? castle.level : 1;
        }

        /// <summary>
        /// Platinum from the player itself or its friends, each at most once per refresh interval and for at most what the
        /// friend's castle level gives (the client's TavernCollectDialog.GetResourceAmount); all or, when one is refused, none.
        /// </summary>
        internal static string HarvestTavern(Account acc, List<Account> accounts, ReqHarvestTavern h)
        {
            var cfg = Config.Shared.globals.friendConfig ?? new FriendConfig();
            long time = h.harvestTime > 0 ? Math.Min(h.harvestTime, Program.Now()) : Program.Now();
            FacebookFriendTO[] known;
            friends.TryGetValue(acc, out known);
            foreach (var c in h.collected)
            {
                var friend = c.clide == acc.clide ? acc : known != null && known.Any(f => f.clide == c.clide) ? accounts.Find(a => a.clide == c.clide) : null;
                if (friend == null) return c.clide + " is not a friend";
                if (c.resource == null || c.resource.type != ResourceType.Platinum || c.resource.amount <= 0) return "the tavern gives platinum";
                int most = TavernCollectDialog.GetResourceAmount(cfg, CastleLevel(friend.player.villageLayout));
                if (c.resource.amount > most) return "the tavern gives at most " + most + " platinum from " + c.clide;
                if (time - LastHarvest(acc, c.clide) < cfg.harvestFriendsRefreshInterval) return "already collected from " + c.clide;
            }
            if (h.collected.GroupBy(c => c.clide).Any(g => g.Count() > 1)) return "a friend collected from twice";
            Dictionary<string, long> times;
            if (!harvests.TryGetValue(acc, out times)) harvests[acc] = times = new Dictionary<string, long>();
            foreach (var c in h.collected)
            {
                Program.Gain(acc.player, ResourceType.Platinum, c.resource.amount);
                times[c.clide] = time;
            }
            return null;
        }

        /// <summary>The player's token while it lasts, else a new one.</summary>
        internal static void WatchAccessoryToken(Account acc, RespWatchAccessoryToken resp)
        {
            RespWatchAccessoryToken token;
            if (!watchTokens.TryGetValue(acc, out token) || token.expiry <= Program.Now())
            {
                watchTokens[acc] = token = new RespWatchAccessoryToken { token = Guid.NewGuid().ToString("N"), expiry = Program.Now() + WatchTokenMs };
            }
            resp.token = token.token;
            resp.expiry = token.expiry;
        }

        /// <summary>What a chest of the config may give, as a bought or opened one gives it (Shop).</summary>
        internal static string GetPossibleRewards(ReqGetPossibleRewards g, RespGetPossibleRewards resp)
        {
            var rewards = Shop.Contents(g.chestId, null);
            if (rewards.Count == 0) return "no chest " + g.chestId + " with rewards";
            resp.possibleRewards = rewards.ToArray();
            return null;
        }
    }
}
