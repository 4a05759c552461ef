/// <summary>Error codes for errors shown in a dialog.</summary>
public static class ErrorDialog
{
    public const int NORMAL_ERROR = 170;
}
