/*
 * Converts a time to a day index by dividing its Unix timestamp by the configured campaign period,
 * then picks that day's campaign by rotating through the configured list. Progress counts only
 * when the last recorded start falls in the day asked about. Play-time tracking and notification
 * scheduling convert between server and device clocks, with DeviceSettings.DailyCampaignPlayTime
 * kept as the stored reference time.
 */
using config = com.torvinex.wolf.config;

public static class DailyCampaignUtils
{
    /// <summary>
    /// Shifts the rotation so that day index 0 uses campaign 3 modulo the count; with five
    /// campaigns, day 10 gives (10 + 3) % 5 = 3.
    /// </summary>
    private static int DailyCampaignOffset = 3;
    public static int GetDailyCampaignIndex ()
    {
        var date = ServerTime.Instance.GetCurrentTime();
        return GetDailyCampaignIndexForDateTime(date);
    }

    public static int GetDailyCampaignIndexForDateTime(System.DateTime dateTime)
    {
        var campaignPeriod = ConfigUtils.Resolve(Config.Globals.dailyCampaignPeriods, 0);
        // A missing or non-positive period maps every time to day 0 instead of dividing by zero.
        if (campaignPeriod <= 0) {
            return 0;
        }
        
        // Truncating division gives the day index; with a period of 86400, a timestamp of 172800
        // gives day 2, and GetCampaignStart multiplies back.
        var timeMs = dateTime.DateTimeToUnixMSTimestampSeconds();
        var currentDayFarmId = (int)(timeMs/campaignPeriod);
        return currentDayFarmId;
    }

    public static config.DailyCampaign GetDailyCampaignForDayIndex(int dayIndex)
    {
        var campaigns = Config.Globals.dailyCampaigns;
        var campaignCount = campaigns.Length;
        if (campaignCount <= 0) {
            return null;
        }
        var index = (dayIndex + DailyCampaignOffset) % campaignCount;
        var campaign = campaigns[index];
        // A campaign with the wildcard element is reported as no campaign for that day, which also
        // makes GetTitanManaBoost return 0.
        if (campaign != null && campaign.elementType == config.TitanElementType.TitanElementWildcard) {
            return null;
        }
        return campaign;
    }

    public static void StartBattle(int dayIndex, int progress, System.DateTime currentTime)
    {
        comms.StartDailyCampaignBattleCommand.StartCoroutine(dayIndex, progress, currentTime);
    }
    
    public static int GetProgressForDayIndex(int dayIndex)
    {
        var dailyCampaign = Session.Instance.Profile.Info.DailyCampaign;
        var lastStartTime = dailyCampaign.lastStartTime.UnixTimeStampToDateTime();
        var lastStartDayIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(lastStartTime);
        // Progress carries over only when the last start lies in the same period; any other day
        // reads as 0, so each new day starts fresh.
        if (lastStartDayIndex == dayIndex) {
            return dailyCampaign.currentNodeId;
        }
        return 0;
    }

    public static void UpdateDailyPlayTime()
    {
        var serverTime = ServerTime.Instance;
        var utcNow = System.DateTime.Now;
        var currentTime = serverTime.GetCurrentTime();
        // Server time minus the device's local clock; adding this converts a device time into
        // server time.
        var deltaTime = currentTime - utcNow;
        var playTime = DeviceSettings.DailyCampaignPlayTime;
        var correctedPlayTime = playTime + deltaTime;
        var correctedPlayTimeDayIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(correctedPlayTime);
        var currentDayIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(currentTime);
        // The stored play time is replaced with the current device time only after the server day
        // index has moved past the day of the stored time, so repeated calls within one day leave
        // it unchanged.
        if (currentDayIndex > correctedPlayTimeDayIndex) {
            DeviceSettings.DailyCampaignPlayTime = utcNow;
        }
    }

    public static System.Collections.Generic.List<DailyCampaignNotificationInfo> GetCampaignNotificationDays()
    {
        var list = new System.Collections.Generic.List<DailyCampaignNotificationInfo>();
        var currentDayIndex = DailyCampaignUtils.GetDailyCampaignIndex();
        var campaigns = Config.Globals.dailyCampaigns;
        var campaignCount = campaigns.Length;
        for (var i = 0; i < campaignCount; i++) {
            // Starts from tomorrow, so the loop covers the next campaignCount days and visits each
            // rotation slot once.
            var dayIndex = currentDayIndex + i + 1;
            var index = (dayIndex + DailyCampaignOffset) % campaignCount;
            var campaign = campaigns[index];
            if (campaign != null) {
                // A day is listed only when both its show and play requirements pass at the moment
                // of the call; days whose slot is null are skipped.
                if (Requirements.Eval(campaign.showRequirement)
                    && Requirements.Eval(campaign.playRequirement)) {
                    var info = new DailyCampaignNotificationInfo();
                    info.campaignTemplate = campaign;
                    info.notificationDateTime = DailyCampaignUtils.GetCampaignStart(dayIndex);
                    list.Add(info);
                }
            }
        }

        //make sure the notification times are corrected for the play time
        if (list.Count > 0) {
            var utcNow = System.DateTime.Now;
            var currentTime = ServerTime.Instance.GetCurrentTime();
            var deltaTime = currentTime - utcNow;
            
            var playTime = DeviceSettings.DailyCampaignPlayTime;
            var correctedPlayTime = playTime + deltaTime;
            
            var correctedPlayTimeDayIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(correctedPlayTime);

            var correctedPlayTimePlayCampaignStart = DailyCampaignUtils.GetCampaignStart(correctedPlayTimeDayIndex);
            var correctedPlayTimePlayOffset = correctedPlayTime - correctedPlayTimePlayCampaignStart;

            foreach (var info in list) {
                // Subtracting the delta turns each server-time day start into device time, and the
                // offset of the stored play time within its own day is then added. For example,
                // with a delta of zero and a play time 3 hours into its day, each notification
                // lands 3 hours after its day starts.
                info.notificationDateTime = info.notificationDateTime - deltaTime + correctedPlayTimePlayOffset;   
            }
        }

        return list;
    }

    public static System.DateTime GetCampaignStart(int dayIndex)
    {
        var campaignPeriod = ConfigUtils.Resolve(Config.Globals.dailyCampaignPeriods, 0);
        // A day starts dayIndex periods after the Unix epoch; GetCampaignEnd returns the start of
        // the following day.
        long timeSs = dayIndex * campaignPeriod;
        return DateUtils.UnixTimeStampSecondsToDateTime(timeSs);
    }

    public static System.DateTime GetCampaignEnd(int dayIndex)
    {
        var campaignPeriod = ConfigUtils.Resolve(Config.Globals.dailyCampaignPeriods, 0);
        long timeSs = (dayIndex + 1) * campaignPeriod;
        return DateUtils.UnixTimeStampSecondsToDateTime(timeSs);
    }

    public static int GetCompleteCount()
    {
        return (int)Config.Shared.globals.dailyCampaignNodes;
    }

    public static int GetManaBoostForDailyCampaign(config.DailyCampaign dailyCampaign)
    {
        var manaBoost = 0;
        // Only TitanValueModifierPerk perks whose titan element matches the campaign's element add
        // to the boost, and each value is truncated to an int.
        foreach (var completedPerk in dailyCampaign.completedPerks) {
            if (completedPerk is config.TitanValueModifierPerk) {
                var perk = completedPerk as config.TitanValueModifierPerk;
                if (TitanUtils.DoesElementMatch(perk.titanElement, dailyCampaign.elementType)) {
                    manaBoost += (int)perk.value;
                }
            }
        }
        return manaBoost;
    }

    public static int GetTitanManaBoost(config.TitanElementType elementType)
    {
        //get the current campaign
        var activeIndex = DailyCampaignUtils.GetDailyCampaignIndex();
        var activeCampaign = DailyCampaignUtils.GetDailyCampaignForDayIndex(activeIndex);
        if (activeCampaign != null) {
            var totalComplete = DailyCampaignUtils.GetCompleteCount();
            var progress = DailyCampaignUtils.GetProgressForDayIndex(activeIndex);
            // The boost applies only when today's progress has reached the configured node count
            // and the requested element matches the campaign's.
            if (progress >= totalComplete
                && TitanUtils.DoesElementMatch(elementType, activeCampaign.elementType)) {
                return DailyCampaignUtils.GetManaBoostForDailyCampaign(activeCampaign);
            }
        }

        return 0;
    }
    
    public static void ShowDailyCampaignFailedDialog()
    {
        var dailyCampaign = Session.Instance.Profile.Info.DailyCampaign;
        // A zero lastStartTime means no campaign has been started, so no dialog is shown.
        if (dailyCampaign.lastStartTime > 0) {
            var currentDayIndex = DailyCampaignUtils.GetDailyCampaignIndex();
            var lastStartTime = dailyCampaign.lastStartTime.UnixTimeStampToDateTime();
            var activeIndex = DailyCampaignUtils.GetDailyCampaignIndexForDateTime(lastStartTime);
            // Shows the failure at most once per missed day: the started day is over, it was not
            // completed, and no dialog has been recorded for that day or a later one.
            if (currentDayIndex > activeIndex
                && (dailyCampaign.completed == false)
                && activeIndex > DeviceSettings.DailyCampaignEndDialogDayIndex) {
                Session.Instance.Queues.QueueCanvas(() =>
                {
                    DailyCampaignDialog.ShowFailed(activeIndex);
                }, SessionCallbackQueues.PRIORITY_MEDIUM);
                // The day is recorded when the dialog is queued, not when it appears, so a second
                // call before it shows does not queue it again.
                DeviceSettings.DailyCampaignEndDialogDayIndex = activeIndex;
            }
        }
    }

    public class DailyCampaignNotificationInfo
    {
        public config.DailyCampaign campaignTemplate;
        public System.DateTime notificationDateTime;
    }
}
