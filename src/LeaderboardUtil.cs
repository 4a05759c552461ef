/*
 * Maps a leaderboard type to the resource its scores are shown in. Three platinum and relic types
 * give Platinum, six honour, alliance and elite types give Honour, and any other type falls
 * through to NA.
 */
using com.torvinex.wolf.config;

public static class LeaderboardUtil
{
    public static ResourceType GetResourceType(LeaderboardType type)
    {
        switch (type)
        {
            case LeaderboardType.DailyPlatinum:
            case LeaderboardType.DailyPlatinumYesterday:
            case LeaderboardType.RelicDonations:
                return ResourceType.Platinum;
            case LeaderboardType.PlayerHonour:
            case LeaderboardType.AllianceRank:
            case LeaderboardType.EliteLeaderboard:
            case LeaderboardType.EliteLeaderboardByStreak:
            case LeaderboardType.EliteLeaderboardAllTime:
            case LeaderboardType.EliteLeaderboardByStreakAllTime:
                return ResourceType.Honour;
        }
        
        return ResourceType.NA;
    }
}
