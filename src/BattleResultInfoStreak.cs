/*
 * Shows PvP battle-streak details on the result screen. These are the current streak, a broken or
 * missing streak message, the streak at which the next chest is given, a new-record marker and
 * total honour on a loss. It fills them only when the world setup is a PvP setup that advances the
 * battle stage. Otherwise it clears the label and hides the honour symbol and record marker.
 */
using System.Collections.Generic;
using com.torvinex.wolf.config;
using UnityEngine;

public class BattleResultInfoStreak : BattleResultInfo
{
    [SerializeField]
    private UILabel StreakNumber;
    [SerializeField]
    private UILabel StreakLabel;
    [SerializeField]
    private UILabel StreakInfo;
    [SerializeField]
    private GameObject TotalHonorContainer;
    [SerializeField]
    private ResourceAmountSymbol TotalHonorSymbol;
    [SerializeField]
    private UILabel NewRecordLabel;

    public override void Setup(BattleDirector director)
    {
        Logger.InfoCh("UI", GetType().Name + ".Setup");

        //Default
        GameObjectUtils.SetActiveIfExists(StreakInfo, false);

        var won = director.UserWon;
        var pvpSetup = director.World.Setup as PVPWorldSetup;

        if (pvpSetup != null && pvpSetup.AdvancePvpBattleStage)
        {
            var player = Session.Instance.Profile;

            if (won)
            {
                PopulateUtil.Populate(StreakNumber, StringUtils.AddCommasToNumber(player.Records.BattleStreak));
                // The label counts from the setup's streak plus one, so a setup streak of 4 reads
                // as 5.
                PopulateUtil.Populate(StreakLabel, () => Lang.Tran("battle-streak-now", "streak", StringUtils.AddCommasToNumber(pvpSetup.BattleStreak + 1), "[F9D385][streak] Streak!"));

                // StreakInfo is shown only when this lookup returns a config that has a chest.
                var pvpBattleConfig = ConfigUtils.FindNextPvpBattleConfigWithChest(player.CastleLevel, pvpSetup.BattleStreak);
                if (pvpBattleConfig != null && pvpBattleConfig.chest != null)
                {
                    // The chest streak is the record streak if the config stage is already at or
                    // below it, else the stage, plus one: stage 10 with a record of 6 shows 11,
                    // stage 3 with a record of 6 shows 7.
                    PopulateUtil.Populate(StreakInfo,
                        Lang.Tran("chest-at-streak", new Dictionary<string, string>{
                                    { "chest", Lang.Tran(pvpBattleConfig.chest.name) },
                                    { "streak", StringUtils.AddCommasToNumber((pvpBattleConfig.battleStage <= player.Records.BattleStreak ? player.Records.BattleStreak : (int)pvpBattleConfig.battleStage) + 1) }
                            }, "[chest] at streak [streak]"));

                    GameObjectUtils.SetActiveIfExists(StreakInfo, true);
                }
            }
            else
            {
                if (pvpSetup.BattleStreak > 0)
                {
                    PopulateUtil.Populate(StreakLabel, () => Lang.Tran("battle-streak-broken", "streak", StringUtils.AddCommasToNumber(pvpSetup.BattleStreak), "[FF0000][streak] Streak Broken"));
                }
                else
                {
                    PopulateUtil.Populate(StreakLabel, () => Lang.Tran("battle-streak-firstFailedNow", "streak", StringUtils.AddCommasToNumber(pvpSetup.BattleStreak + 1), "[F9D385]No Streak!"));
                }
            }

            if (NewRecordLabel != null)
            {
                // The record marker needs a previous best above zero that the current record
                // streak now exceeds.
                NewRecordLabel.gameObject.SetActive(pvpSetup.BestBattleStreak > 0 && pvpSetup.BestBattleStreak < player.Records.BattleStreak);
            }

            GameObjectUtils.SetActiveIfExists(TotalHonorContainer, !won);

            if (TotalHonorSymbol != null)
            {
                TotalHonorSymbol.SetType(ResourceType.Honour);
                // The larger of the two stored honour totals is shown.
                TotalHonorSymbol.SetAmount(Mathf.Max(player.profileExtraTo.streakTotalHonor, UserProfile.Current.Records.LastStreakHonorTotal));
            }
        }
        else
        {
            PopulateUtil.Populate(StreakLabel, string.Empty);
            GameObjectUtils.SetActiveIfExists(TotalHonorSymbol, false);
            GameObjectUtils.SetActiveIfExists(NewRecordLabel, false);
        }
    }
}
