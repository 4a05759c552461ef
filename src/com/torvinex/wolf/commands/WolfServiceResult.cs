namespace com.torvinex.wolf.commands
{
    /// <summary>
    /// Filled in by WolfServiceCommand.Execute(result): Finished once the command ends, with the
    /// server's Response, or with Offline set when it could not be sent (mocked comms,
    /// disconnect, purge).
    /// </summary>
    public class WolfServiceResult
    {
        public bool Finished;
        public bool Offline;
        public WolfServiceResp Response;
    }
}
