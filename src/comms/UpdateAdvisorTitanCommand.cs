/*
 * Sends the player's chosen advisor titan id to the server. CreateAndEnqueue queues the command
 * and returns it, and Execute copies the id into the request unchanged without touching the local
 * profile.
 */
using PBSerializer;
using com.torvinex.wolf.commands;

namespace comms
{
	internal class UpdateAdvisorTitanCommand : WolfServiceCommand
	{
        private string adviserTitanId;

		public UpdateAdvisorTitanCommand() : base()
		{
		}

        public static UpdateAdvisorTitanCommand CreateAndEnqueue(string adviserTitanId)
		{
            UpdateAdvisorTitanCommand command = new UpdateAdvisorTitanCommand();
            command.adviserTitanId = adviserTitanId;
            Session.Instance.Network.Enqueue(command);
            return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
            req.updateAdviserTitan = new ReqUpdateAdviserTitan();
            req.updateAdviserTitan.adviserTitanId = adviserTitanId;
		}
	}
}
