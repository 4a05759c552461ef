namespace com.torvinex.wolf.model
{
    /// <summary>How players join an alliance: open to all or by request.</summary>
    public enum AllianceMembershipType
    {
        Open = 0,
        RequestToJoin
    }
}
