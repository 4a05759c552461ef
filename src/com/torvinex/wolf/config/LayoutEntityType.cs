namespace com.torvinex.wolf.config
{
    /// <summary>Kind of entity in a village layout; UnknownEntityType is the zero value.</summary>
    public enum LayoutEntityType
    {
        UnknownEntityType = 0,
        Building,
        Troop
    }
}
