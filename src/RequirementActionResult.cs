/// <summary>The outcome of Requirements.Act: Success when everything needed was there, so the caller may go on.</summary>
public class RequirementActionResult
{
    public readonly bool Success;
    /// <summary>The requirement that stopped the action, null on success.</summary>
    public readonly BasePredicate FailedPredicate;

    public RequirementActionResult(bool success, BasePredicate failedPredicate = null)
    {
        Success = success;
        FailedPredicate = failedPredicate;
    }
}
