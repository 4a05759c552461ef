/*
 * Sends rooster values to the server. TryCreateAndEnqueue queues a command only for a non-null
 * dictionary. Execute turns each entry into a RoosterDataTO, using the key's enum name as the id,
 * and explicitly sets the request type to UpdateRoosters.
 */
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

namespace comms
{
	internal class UpdateRoostersCommand : WolfServiceCommand
	{
        private Dictionary<RoosterType, int> roosters;

		public UpdateRoostersCommand() : base()
		{
		}

        public static void TryCreateAndEnqueue(Dictionary<RoosterType, int> roosters)
		{
            if (roosters != null)
            {
                UpdateRoostersCommand command = new UpdateRoostersCommand();
                command.roosters = roosters;
                Session.Instance.Network.Enqueue(command);
            }
		}

		protected override void Execute(WolfServiceReq req)
		{
            var changes  = new ReqUpdateRoosters();
            // The dictionary is stored by reference and read only at execution, so changes made to
            // it after enqueuing are sent; an empty dictionary adds no roosters to the request.
            foreach (var roosterData in roosters)
            {
                var rooster = new RoosterDataTO();
                rooster.roosterId = roosterData.Key.ToString();
                rooster.roosterValue = roosterData.Value;

                ArrayUtils.AddToArray(ref changes.roosters, rooster);
            }

            req.updateRoosters = changes;
            req.type = ReqRepType.UpdateRoosters;
		}
	}
}
