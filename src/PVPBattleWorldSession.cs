using com.torvinex.wolf.config;
using comms;

/// <summary>
/// Session of a battle against another player; the finished battle is saved to the server once.
/// </summary>
public class PVPBattleWorldSession : BattleWorldSession
{
    public override void InitialEntitiesPopulated()
    {
        // Hooked before the base session's handler, so the result screen reads the saved profile.
        BattleDirector director = World.FindComponent<BattleDirector>();
        if (director != null)
        {
            director.StageChanged += stage =>
            {
                if (stage == BattleDirectorStage.Finished)
                    SaveBattle();
            };
        }
        base.InitialEntitiesPopulated();
    }

    private void SaveBattle()
    {
        PVPWorldSetup setup = (PVPWorldSetup)World.Setup;
        if (setup.GetBattleType() == BattleType.BTDailyCampaign)
        {
            DailyCampaign daily = DailyCampaignUtils.GetDailyCampaignForDayIndex(setup.DailyCampaignDayIndex);
            SaveDailyCampaignCommand.CreateAndEnqueue(World, daily != null ? daily.id : null);
        }
        else
        {
            SaveBattleCommand.CreateAndEnqueue(Session.Instance.Profile, World, World.DefensiveOwner.CastleLevel);
        }
    }
}
