/*
 * Lists leaderboard kinds; members after UnknownLeaderboard = 0 take consecutive values in
 * declaration order, so inserting one renumbers every later member.
 */
namespace com.torvinex.wolf.config
{
    /// <summary>Kind of leaderboard; UnknownLeaderboard is the zero value.</summary>
    public enum LeaderboardType
    {
        UnknownLeaderboard = 0,
        LTAllianceScore,
        PlayerHonour,
        AllianceRank,
        DailyPlatinum,
        DailyPlatinumYesterday,
        RelicDonations,
        EliteLeaderboard,
        EliteLeaderboardByStreak,
        EliteLeaderboardAllTime,
        EliteLeaderboardByStreakAllTime
    }
}
