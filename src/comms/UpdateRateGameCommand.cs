/*
 * Sends the state of the rate-game prompt: the confirmed time, the dismissed time and a client
 * version string. CreateAndEnqueue stores all three on the command, queues it and returns it.
 * Execute copies them into the request as they are, with no checks and no local profile change.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

namespace comms
{
	internal class UpdateRateGameCommand : WolfServiceCommand
	{
        private long rateGameConfirmedTime;
        private long rateGameDismissedTime;
        /// <summary>
        /// Passed through exactly as given; this class does not check it for null or empty.
        /// </summary>
        private string rateGameClientVersion;

		public UpdateRateGameCommand() : base()
		{
		}

        public static UpdateRateGameCommand CreateAndEnqueue(
                    long rateGameConfirmedTime,
                    long rateGameDismissedTime,
                    string rateGameClientVersion)
		{
            UpdateRateGameCommand command = new UpdateRateGameCommand();
            command.rateGameConfirmedTime = rateGameConfirmedTime;
            command.rateGameDismissedTime = rateGameDismissedTime;
            command.rateGameClientVersion = rateGameClientVersion;
            Session.Instance.Network.Enqueue(command);
            return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
            req.updateRateGame = new ReqUpdateRateGame();
            req.updateRateGame.rateGameConfirmedTime = this.rateGameConfirmedTime;
            req.updateRateGame.rateGameDismissedTime = this.rateGameDismissedTime;
            req.updateRateGame.rateGameClientVersion = this.rateGameClientVersion;
		}
	}
}
