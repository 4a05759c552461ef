namespace com.torvinex.wolf.commands
{
	/// <summary>The server's answer to a request that starts a contest or a relic donation round.</summary>
	public enum StartStatus { UnknownStartStatus, Ok, AlreadyStarted, NotEnoughMembers }
}
