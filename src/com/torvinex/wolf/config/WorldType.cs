namespace com.torvinex.wolf.config
{
    /// <summary>Kind of world being loaded; UnknownWorldType is the zero value.</summary>
    public enum WorldType
    {
        UnknownWorldType = 0,
        CanvasWorldType,
        VisitWorldType,
        BattleWorldType,
        ReplayWorldType
    }
}
