namespace com.torvinex.wolf.config
{
    /// <summary>Stage of a battle; NotStarted is the zero value, none marks a world without a battle.</summary>
    public enum BattleDirectorStage
    {
        NotStarted = 0,
        Started,
        Playing,
        Finished,
        none
    }
}
