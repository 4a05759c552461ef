/// <summary>Battle stage names used by the attacker state; viewing the defence is the stage before the battle starts.</summary>
public static class BattleStage
{
    public const com.torvinex.wolf.config.BattleDirectorStage DEFENSE_VIEWING = com.torvinex.wolf.config.BattleDirectorStage.NotStarted;
}
