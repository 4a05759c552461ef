// The game-server stand-in's points events: each player's score in the live config's running events, counted from what
// an event counts (its resourceType gained, or its statId: the gold raided and offences won in PvP battles) while it runs;
// a kingdom's score is its members' own. The scores go out with the sync, the membership claimed and, when they move,
// an event score notification; an event's leaderboard ranks by them and its reward tiers are the live config's.
using System;
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;
using com.torvinex.wolf.model;

namespace GameServerStub
{
    internal static class EventPoints
    {
        /// <summary>Each player's score by event id, by clide.</summary>
        private static readonly Dictionary<string, Dictionary<string, int>> scores = new Dictionary<string, Dictionary<string, int>>();

        private static IEnumerable<PointsEvent> Running(long now)
        {
            var live = Config.LiveConfig;
            return live != null ? live.pointsEvents.Where(e => e.liveStatus == LiveStatus.Live && (ulong)now >= e.eventStartTime && (ulong)now <= e.eventEndTime) : new PointsEvent[0];
        }

        /// <summary>A gain of the resource, added to each running event counting it.</summary>
        internal static void Gained(Account acc, ResourceType type, int amount, long now)
        {
            if (amount > 0 && type != ResourceType.NA) Add(acc, Running(now).Where(e => e.resourceType == type), amount);
        }

        /// <summary>A stat's rise, added to each running event counting it.</summary>
        internal static void Counted(Account acc, string statId, int amount, long now)
        {
            if (amount > 0) Add(acc, Running(now).Where(e => e.statId == statId), amount);
        }

        /// <summary>Players whose scores moved since they were last told.</summary>
        private static readonly HashSet<Account> moved = new HashSet<Account>();

        private static void Add(Account acc, IEnumerable<PointsEvent> counting, int amount)
        {
            var events = counting.ToList();
            if (events.Count == 0) return;
            moved.Add(acc);
            Dictionary<string, int> mine;
            if (!scores.TryGetValue(acc.clide, out mine)) scores[acc.clide] = mine = new Dictionary<string, int>();
            foreach (var e in events)
            {
                int score;
                mine.TryGetValue(e.id, out score);
                mine[e.id] = score + amount;
                Console.WriteLine("  " + acc.clide + " scores " + amount + " in " + e.id + ": " + mine[e.id]);
            }
        }

        /// <summary>The player's score in the event; a kingdom event's is the score of the player's kingdom, its members' own added.</summary>
        internal static int Score(Account acc, PointsEvent e, IEnumerable<Account> accounts)
        {
            var counted = e.eventType == LeaderboardEventType.Kingdom && acc.player.alliance != null
                ? accounts.Where(a => a.player.alliance != null && a.player.alliance.id == acc.player.alliance.id) : new[] { acc };
            return counted.Sum(a => Own(a.clide, e.id));
        }

        /// <summary>The player's own score in an event.</summary>
        internal static int Own(string clide, string eventId)
        {
            Dictionary<string, int> mine;
            int score;
            return scores.TryGetValue(clide, out mine) && mine.TryGetValue(eventId, out score) ? score : 0;
        }

        /// <summary>The player's scores in the live config's events.</summary>
        internal static EventScoreTO Of(Account acc, IEnumerable<Account> accounts)
        {
            var events = Config.LiveConfig != null ? Config.LiveConfig.pointsEvents : new PointsEvent[0];
            return new EventScoreTO { eventIds = events.Select(e => e.id).ToArray(), scores = events.Select(e => Score(acc, e, accounts)).ToArray() };
        }

        /// <summary>Moved scores told to the player and the kingdom members sharing them.</summary>
        internal static void Tell(Account acc, IEnumerable<Account> accounts, long now)
        {
            if (!moved.Remove(acc)) return;
            var told = acc.player.alliance != null ? accounts.Where(a => a.player.alliance != null && a.player.alliance.id == acc.player.alliance.id) : new[] { acc };
            foreach (var member in told)
            {
                member.pending.Add(new NotificationTO { id = Guid.NewGuid().ToString(), type = NotificationType.EventScoreChange, timestamp = now, eventScore = Of(member, accounts) });
            }
        }

        /// <summary>The event's reward tiers, from the live config.</summary>
        internal static string Rewards(ReqLeaderboardEventRewardData data, RespLeaderboardEventRewardData resp)
        {
            var e = Config.LiveConfig != null ? Config.LiveConfig.GetPointsEventById(data.pointsEventId) : null;
            if (e == null) return "no points event " + data.pointsEventId;
            resp.rewards = e.rewards;
            return null;
        }
    }
}
