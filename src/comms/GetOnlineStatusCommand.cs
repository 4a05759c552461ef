/*
 * Fetches the online status of alliance members and writes it into the Alliance that the command
 * was created for. Request builds the command with that alliance and executes it, passing a
 * response callback and an offline callback.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.commands;
using comms;

using Debug = UnityEngine.Debug;
using com.torvinex.wolf.config;

namespace comms
{
    public class GetOnlineStatusCommand : WolfServiceCommand
    {
        /// <summary>
        /// Set only through Request; HandleResponse dereferences it whenever a status comes back.
        /// </summary>
        public Alliance alliance { get; private set; }

        public GetOnlineStatusCommand()
        {
        }

        internal override bool isRPC
        {
            get { return true; }
        }

        public static void Request(Alliance alliance, System.Action<WolfServiceResp> onResponse, System.Action onOffline)
        {
            var command = new GetOnlineStatusCommand() { alliance = alliance, };
            command.Execute(onResponse, onOffline);
        }

        protected override void Execute(WolfServiceReq req)
        {
            req.onlineStatus = new ReqOnlineStatus();
        }

        /// <summary>
        /// Member statuses are written before base.HandleResponse runs. A response without an
        /// onlineStatus part leaves the members unchanged.
        /// </summary>
        internal override void HandleResponse(WolfServiceResp resp)
        {
            if (resp.onlineStatus != null)
            {
                alliance.Members.PopulateOnlineStatus(resp.onlineStatus.onlineStatus);
            }
            
            base.HandleResponse(resp);
        }
    }
}
