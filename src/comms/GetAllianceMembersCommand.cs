/*
 * Loads an alliance's member list as an RPC. Request stores the alliance and runs the command with
 * the caller's response and offline callbacks. HandleResponse fills the alliance's members from
 * the response before calling the base handling.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using System;


namespace comms
{
	public class GetAllianceMembersCommand : WolfServiceCommand
	{
		public Alliance alliance
		{
			get;
			private set;
        }

		internal override bool isRPC 
		{
			get { return true; }
		}

        public static void Request(Alliance alliance, Action<WolfServiceResp> onResponse, Action onOffline)
		{
			GetAllianceMembersCommand cmd = new GetAllianceMembersCommand();
			cmd.alliance = alliance;
			cmd.Execute(onResponse, onOffline);
        }

        protected override void Execute(WolfServiceReq req)
		{
			req.getAllianceMembers = new ReqGetAllianceMembers()
            {
                allianceId = alliance.Id
			};
        }
        internal override void HandleResponse(WolfServiceResp resp)
        {
	        if (resp.getAllianceMembers != null)
			{
		        alliance.Members.PopulateFromTO(resp.getAllianceMembers.members);
	        }
	        base.HandleResponse(resp);
		}
    }
}
