using System;
using System.Collections.Generic;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;

/// <summary>Points event helpers: which events count at a time, the player's score in them and their reward sections.</summary>
public static class PointsEventExtension
{
    /// <summary>Live events, or staging ones for a debug player.</summary>
    public static bool IsPublishedForPlayer(this PointsEvent pointsEvent)
    {
        if (pointsEvent.liveStatus == LiveStatus.Live)
            return true;
        return pointsEvent.liveStatus == LiveStatus.Staging && UserProfile.Current != null && UserProfile.Current.IsDebug;
    }

    public static bool IsStarted(this PointsEvent pointsEvent, long timeStamp)
    {
        return (ulong)timeStamp >= pointsEvent.eventStartTime;
    }

    public static bool IsActive(this PointsEvent pointsEvent, long timeStamp)
    {
        return (ulong)timeStamp >= pointsEvent.eventStartTime && (ulong)timeStamp <= pointsEvent.eventEndTime;
    }

    public static bool IsVisible(this PointsEvent pointsEvent, long timeStamp)
    {
        return (ulong)timeStamp >= pointsEvent.visibleStartTime && (ulong)timeStamp <= pointsEvent.visibleEndTime;
    }

    public static PointsEvent[] GetAllActiveEvents(long timeStamp)
    {
        var events = Config.LiveConfig != null ? Config.LiveConfig.pointsEvents : new PointsEvent[0];
        return Array.FindAll(events, e => e.IsPublishedForPlayer() && e.IsActive(timeStamp));
    }

    public static PointsEvent GetVisibleLeaderboardOrTotaliserEvent(long timeStamp)
    {
        var events = Config.LiveConfig != null ? Config.LiveConfig.pointsEvents : new PointsEvent[0];
        return Array.Find(events, e => (e.hasLeaderboard || e.hasTotaliser) && e.IsPublishedForPlayer() && e.IsVisible(timeStamp));
    }

    /// <summary>The player's score in the event this session, 0 without one.</summary>
    public static int GetCurrentScore(this PointsEvent pointsEvent)
    {
        var scores = Session.HasInstance ? Session.Instance.EventScores : null;
        return scores != null ? scores.GetScore(pointsEvent.id) : 0;
    }

    /// <summary>The next window boundary after now, null once the event is no longer visible.</summary>
    public static DateTime? GetNextChangeTime(this PointsEvent pointsEvent, DateTime now)
    {
        long nowMs = DateUtils.DateTimeToUnixMSTimestamp(now);
        foreach (ulong t in new[] { pointsEvent.visibleStartTime, pointsEvent.eventStartTime, pointsEvent.eventEndTime, pointsEvent.visibleEndTime })
        {
            if ((long)t > nowMs)
                return DateUtils.UnixTimeStampToDateTime((long)t);
        }
        return null;
    }

    public static UnityAsset GetScoreIcon(this PointsEvent pointsEvent)
    {
        if (string.IsNullOrEmpty(pointsEvent.scoreIcon_id) || Config.Shared == null)
            return null;
        return Config.Shared.GetUnityAssetById(pointsEvent.scoreIcon_id);
    }

    /// <summary>Counts down to the start before the event, else to its end.</summary>
    public static void SetupCountdown(this PointsEvent pointsEvent, Countdown countdown, long timeStamp)
    {
        ulong target = (ulong)timeStamp < pointsEvent.eventStartTime ? pointsEvent.eventStartTime : pointsEvent.eventEndTime;
        countdown.SetTargetTime(DateUtils.UnixTimeStampToDateTime((long)target));
    }

    /// <summary>Index of the first reward whose rank or points range holds the entry, -1 if none.</summary>
    public static int FindLeaderboardEventRewardIndexForRank(this IList<LeaderboardEventReward> rewards, int rank, int score)
    {
        for (int i = 0; rewards != null && i < rewards.Count; i++)
        {
            var r = rewards[i];
            bool rankFits = r.maxRank > 0 && rank >= r.minRank && rank <= r.maxRank;
            bool pointsFit = r.maxRank <= 0 && score >= r.minPoints && (r.maxPoints <= 0 || score <= r.maxPoints);
            if (rankFits || pointsFit)
                return i;
        }
        return -1;
    }

    /// <summary>Rebuilds the parallel lists of reward sections and their entries, in reward order, from the entries by section index.</summary>
    public static void RebuildSections<T>(List<List<T>> itemsInRewardSections, List<LeaderboardEventReward> rewardSections,
        Dictionary<int, List<T>> itemsByRewardSectionIndex, IList<LeaderboardEventReward> orderedEventRewards)
    {
        itemsInRewardSections.Clear();
        rewardSections.Clear();
        var indices = new List<int>(itemsByRewardSectionIndex.Keys);
        indices.Sort();
        foreach (int index in indices)
        {
            rewardSections.Add(index >= 0 && orderedEventRewards != null && index < orderedEventRewards.Count ? orderedEventRewards[index] : null);
            itemsInRewardSections.Add(itemsByRewardSectionIndex[index]);
        }
    }
}
