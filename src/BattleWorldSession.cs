using System.Collections;
using com.torvinex.wolf.config;

/// <summary>
/// Session of a battle: the intro before the view loads, the battle HUD after it, and the
/// battle's end shown with the result screen.
/// </summary>
public class BattleWorldSession : WorldSession
{
    public override void InitialEntitiesPopulated()
    {
        base.InitialEntitiesPopulated();
        BattleDirector director = World.FindComponent<BattleDirector>();
        if (director != null)
        {
            director.StageChanged += HandleStageChanged;
        }
    }

    public override IEnumerator OnBeforeWorldViewLoaded()
    {
        return BeforeBattleViewLoadedTask();
    }

    public override IEnumerator OnAfterWorldViewLoaded(WorldView worldView)
    {
        return AfterBattleViewLoadedTask(worldView);
    }

    private void HandleStageChanged(BattleDirectorStage stage)
    {
        if (stage == BattleDirectorStage.Finished && World.Setup.ShowResultScreen && WorldView.Current)
        {
            BattleResultScreen.Show(World);
        }
    }
}
