namespace com.torvinex.wolf.commands
{
    /// <summary>Server verdict on a purchase.</summary>
    public enum PurchaseResult
    {
        ACCEPTED = 0,
        REJECTED
    }
}
