namespace com.torvinex.wolf.config
{
    /// <summary>How a requirement combinator joins its requirements; And is the zero value.</summary>
    public enum RequirementOperator
    {
        And = 0,
        Or,
        Not
    }
}
