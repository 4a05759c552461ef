/*
 * Stores the player's last battle setup on the server. CreateAndEnqueue queues the given
 * BattleSetupTO and returns the command. Execute places that object in the request and, when it
 * names a titan, records the current server time as that titan's last-used time in the profile.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

namespace comms
{
	internal class UpdatePreviousBattleSetupCommand : WolfServiceCommand
	{
        private BattleSetupTO battleSetup;

		public UpdatePreviousBattleSetupCommand() : base()
		{
		}

        public static UpdatePreviousBattleSetupCommand CreateAndEnqueue(BattleSetupTO battleSetup)
		{
            UpdatePreviousBattleSetupCommand command = new UpdatePreviousBattleSetupCommand();
            command.battleSetup = battleSetup;
            Session.Instance.Network.Enqueue(command);
            return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
            req.updatePreviousBattleSetup = new ReqUpdatePreviousBattleSetup();
            req.updatePreviousBattleSetup.battleSetup = battleSetup;

            // A null or empty titanId leaves every titan's last-used time unchanged.
            if( !string.IsNullOrEmpty(battleSetup.titanId) ){
                PlayerTitans playerTitans = Session.Instance.Profile.Titans;
                playerTitans.SetLastUsedTime(battleSetup.titanId, ServerTime.Instance.GetCurrentTimeLong());
            }
		}
	}
}
