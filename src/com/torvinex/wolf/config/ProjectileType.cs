namespace com.torvinex.wolf.config
{
    /// <summary>Flight style of a projectile; Tracking is the zero value.</summary>
    public enum ProjectileType
    {
        Tracking = 0
    }
}
