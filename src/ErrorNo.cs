/// <summary>Numbered error codes for specific failures.</summary>
public static class ErrorNo
{
    public const int Alliance_CreateFailed = 120;
    public const int Alliance_ModifyFailed = 121;
}
