/*
 * Numbered implicitly from Chat = 0 to RelicBiddingChanged = 20. NotificationTO sends these
 * numbers, so the order of the members is part of the wire format.
 */
namespace com.torvinex.wolf.commands
{
    /// <summary>Kind of a server notification; selects the client class that handles it.</summary>
    public enum NotificationType
    {
        Chat,
        AllianceMembership,
        AllianceInfoUpdated,
        ProjectStatus,
        ProjectDonation,
        BattleResult,
        ContestStageChange,
        WarProgressUpdate,
        WarProgress,
        Reward,
        ContestParticipantUpdate,
        AllianceLeagueChange,
        TroopDonationRequest,
        TroopDonation,
        SystemMessage,
        ShieldChanged,
        GuardianModeChange,
        EventScoreChange,
        RelicBiddingLost,
        RelicChanged,
        RelicBiddingChanged
    }
}
