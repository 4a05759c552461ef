/*
 * Fetches the state of every relic war and passes the resulting array to a callback.
 * GetAllRelicWarsState queues the command and returns it. HandleResponse gives the callback null
 * when the response has no relic-war section.
 */
using System;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;


namespace comms
{
	/// <summary>
	/// requests the state of all relics, regardless of the territory it is in
	/// </summary>
	class GetAllRelicWarsStateCommand : WolfServiceCommand
    {
		/// <summary>
		/// Defaults to an empty lambda so a command made without a callback still has one; a null
		/// passed by the caller replaces it and is then skipped by the null check.
		/// </summary>
		private Action<RelicWarStateTO[]> completeAction = (a) => {};

		public static GetAllRelicWarsStateCommand GetAllRelicWarsState(Action<RelicWarStateTO[]> complete)
		{
			GetAllRelicWarsStateCommand command = new GetAllRelicWarsStateCommand();
            command.completeAction = complete;

            Session.Instance.Network.Enqueue(command);

			return command;
		}
		
		protected override void Execute(WolfServiceReq req)
		{
			ReqGetAllRelicWarsState cmd = new ReqGetAllRelicWarsState();
 			req.getAllRelicWarsState = cmd;
            return;
        }

        internal override void HandleResponse(WolfServiceResp resp)
		{
			base.HandleResponse(resp);

            RelicWarStateTO[] result = null;

		    if (resp.getAllRelicWarsState != null)
		    {
		        result = resp.getAllRelicWarsState.relics;
		    }

            if (completeAction != null)
            {
                completeAction(result);
            }
        }
    }
}// namespace comms
