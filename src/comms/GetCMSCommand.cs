/*
 * Requests CMS content of a given type and version and passes the CMS part of the response to a
 * callback. CreateAndEnqueue queues the command and asks the network to flush as soon as possible,
 * rather than leaving it with other queued commands.
 */
using System;

using UnityEngine;

using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;

namespace comms
{
	public class GetCMSCommand : WolfServiceCommand
	{
        /// <summary>
        /// Defaults to a no-op. The three-argument constructor keeps this default when given null,
        /// but CreateAndEnqueue assigns the delegate directly, so there it can be null, which
        /// HandleResponse skips.
        /// </summary>
        private Action<RespGetCMS> completeDelegate = (a) => { };
        private ReqGetCMS.CMSType cmsType;
		private string version;

        public GetCMSCommand()
        {}
        
        public GetCMSCommand(ReqGetCMS.CMSType _cmsType,  string _version, Action<RespGetCMS> _completeDelegate)
        {
            cmsType = _cmsType;
			version = _version;
            if (_completeDelegate != null)
            {
                completeDelegate = _completeDelegate;
            }
        }

        static public void CreateAndEnqueue(ReqGetCMS.CMSType _cmsType, string _version, Action<RespGetCMS> _completeDelegate)
        {
			GetCMSCommand command = new GetCMSCommand
            {
                cmsType = _cmsType,
				version = _version,
                completeDelegate = _completeDelegate
            };

            Session.Instance.Network.Enqueue(command);
            Session.Instance.Network.FlushASAP();
        }
        
        protected override void Execute(WolfServiceReq req)
		{
            req.type = ReqRepType.GetCMS;
			req.reqGetCMS = new ReqGetCMS
            {
                configType = cmsType,
				version = version
            };
        }

        internal override void HandleResponse(WolfServiceResp resp)
        {
            base.HandleResponse(resp);

            if (completeDelegate != null)
            {
                completeDelegate(resp.respGetCMS);
            }
        }

    }
}
