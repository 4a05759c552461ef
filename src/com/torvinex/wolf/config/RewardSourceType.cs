namespace com.torvinex.wolf.config
{
    /// <summary>Where a reward came from; UnknownRewardSourceType is the zero value.</summary>
    public enum RewardSourceType
    {
        UnknownRewardSourceType = 0,
        Chest,
        VideoAd,
        WatchCraft,
        TroopDonation,
        LiveTotaliserEvent
    }
}
