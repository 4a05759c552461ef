using UnityEngine;

/// <summary>
/// An error to report and show: a code, the text shown to the player (null for a generic one) and a
/// debug message for the logs. App.Instance.Errors throws and queues them.
/// </summary>
public class ErrorIncident
{
    /// <summary>Error codes for incidents raised by the commands themselves.</summary>
    public static class ErrorStatus
    {
        public const int FailedToAssignAllianceRole = 122;
    }

    public readonly int ErrorCode;
    public readonly string FriendlyMessage;
    public readonly string DebugMessage;
    public string FriendlyButtonText = "OK";
    public bool LogAsError = true;
    public bool ReleatedToAppIntegrity;
    public bool ReleatedToWriteProblem;

    public ErrorIncident(int errorCode, string friendlyMessage, string debugMessage = null)
    {
        ErrorCode = errorCode;
        FriendlyMessage = friendlyMessage;
        DebugMessage = debugMessage;
    }

    public string GetLogString()
    {
        return "Error " + ErrorCode + ": " + (FriendlyMessage ?? string.Empty) + (DebugMessage != null ? " (" + DebugMessage + ")" : string.Empty);
    }

    /// <summary>Tells the player, then restarts the app when they confirm.</summary>
    public virtual void Show()
    {
        Logger.WarnCh(LogChannels.UI, "Showing error", GetLogString());
        var text = FriendlyMessage ?? Lang.Tran("error-generic", "Something went wrong.");
        if (ReleatedToAppIntegrity) text += "\n" + Lang.Tran("error-reinstall", "Please reinstall the game if this keeps happening.");
        BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
        {
            Title = Lang.Tran("error-title", "Error") + " " + ErrorCode,
            Body = text,
        }).Closed += dialog => App.Instance.Restart();
    }
}
