/*
 * Requests the state of one relic war and hands the returned RelicWarStateTO to a completion
 * action. GetRelicWarState enqueues the command on the session network and also returns it.
 * HandleResponse runs the base handling first. It then calls the action with the relic, or with
 * null when the response has no relic war state.
 */
using com.torvinex.wolf.client.services;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using System;

namespace comms
{
    class GetRelicWarStateCommand : WolfServiceCommand
    {
        string relicId;
        /// <summary>
        /// Starts as a no-op, but GetRelicWarState overwrites it with the caller's action, which
        /// may be null; that is why HandleResponse checks it before calling.
        /// </summary>
        Action<RelicWarStateTO> completeAction = (RelicWarStateTO rto) => { return; };
        
        public GetRelicWarStateCommand() : base()
        {
        }

        public static GetRelicWarStateCommand GetRelicWarState( String _relicId, Action<RelicWarStateTO> complete )
        {
            GetRelicWarStateCommand command = new GetRelicWarStateCommand ();
            command.completeAction = complete;
            command.relicId = _relicId;
            Session.Instance.Network.Enqueue(command);
            return command;
        }

        protected override void Execute(WolfServiceReq req)
        {
            ReqGetRelicWarState reqGetRelic = new ReqGetRelicWarState ();
            reqGetRelic.relicId = relicId;
            req.getRelicWarState = reqGetRelic;
        }

        internal override void HandleResponse(WolfServiceResp resp)
        {
            base.HandleResponse(resp);
            RelicWarStateTO rto = null;
            if (resp.getRelicWarState != null)
            {
                rto = resp.getRelicWarState.relic;
            }
            if( completeAction != null )
                completeAction(rto);
        }
    }
}
