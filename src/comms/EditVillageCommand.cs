/*
 * Sends a batch of building moves to the server. CreateAndEnqueue copies the given moves into a
 * new request's moveBuildings array and queues the command. Execute only attaches that prepared
 * request and changes no local profile state.
 */
using System.Collections.Generic;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;


namespace comms
{
	public class EditVillageCommand : WolfServiceCommand
    {
		private ReqEditVillage editVillageRequest;

		public static void CreateAndEnqueue(List<MoveBuildingTO> moveBuildings)
		{
			EditVillageCommand command = new EditVillageCommand();
			command.editVillageRequest = new ReqEditVillage();
			ArrayUtils.AddToArray(ref command.editVillageRequest.moveBuildings, moveBuildings);

			Session.Instance.Network.Enqueue(command);
		}

		protected override void Execute(WolfServiceReq req )
		{
			req.editVillage = editVillageRequest;
			return;
        }
    }
}// namespace comms
