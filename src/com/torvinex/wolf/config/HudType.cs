namespace com.torvinex.wolf.config
{
    /// <summary>HUD shown over a world; NoHud is the zero value.</summary>
    public enum HudType
    {
        NoHud = 0,
        Battle,
        Scout
    }
}
