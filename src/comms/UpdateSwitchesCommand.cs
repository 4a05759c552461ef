/*
 * Sends a list of switch names. CreateAndEnqueue queues the command and returns it. Execute
 * evaluates the stored sequence with ToArray when it runs and appends the names to the request's
 * switches array.
 */
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

namespace comms
{
	internal class UpdateSwitchesCommand : WolfServiceCommand
	{
        private IEnumerable<string> switches;

		public UpdateSwitchesCommand() : base()
		{
		}

        public static UpdateSwitchesCommand CreateAndEnqueue(IEnumerable<string> switches)
		{
            UpdateSwitchesCommand command = new UpdateSwitchesCommand();
            command.switches = switches;
            Session.Instance.Network.Enqueue(command);
            return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
            req.updateSwitches = new ReqUpdateSwitches();
            ArrayUtils.AddToArray(ref req.updateSwitches.switches, switches.ToArray());
		}
	}
}
