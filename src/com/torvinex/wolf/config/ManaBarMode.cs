namespace com.torvinex.wolf.config
{
    /// <summary>Whether and how an ability shows a mana bar; None is the zero value.</summary>
    public enum ManaBarMode
    {
        None = 0
    }
}
