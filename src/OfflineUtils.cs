/// <summary>Telling the player that the game server can't be reached.</summary>
public static class OfflineUtils
{
    private static BasicDialog shown;

    /// <summary>Shows the offline notice once; a second call while it is open does nothing.</summary>
    public static void ShowOfflineDialog()
    {
        if (shown)
        {
            return;
        }
        Logger.WarnCh(LogChannels.UI, "Showing offline dialog");
        shown = BasicDialog.Show(new BasicDialog.DialogData("title-headline-2")
        {
            Title = Lang.Tran("offline-title", "No connection"),
            Body = Lang.Tran("offline-body", "Could not reach the server. Please check your connection and try again."),
        });
    }
}
