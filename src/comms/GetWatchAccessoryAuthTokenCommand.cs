/*
 * Requests an auth token for a watch accessory and starts the watch with it. Execute also records
 * a "watch.init" analytics event. HandleResponse initializes the watch only when a token came back
 * and a profile exists, and then runs the base handling.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.commands;
using comms;


using Debug = UnityEngine.Debug;

namespace comms
{
    public class GetWatchAccessoryAuthTokenCommand : WolfServiceCommand
    {
        public GetWatchAccessoryAuthTokenCommand()
        {
        }

        public static void CreateAndEnqueue()
        {
            var item = new GetWatchAccessoryAuthTokenCommand();
            Session.Instance.Network.Enqueue(item);
        }
        
        protected override void Execute(WolfServiceReq req)
        {
            req.watchAccessoryToken = new ReqWatchAccessoryToken();
            Analytics.TrackEvent("watch.init", null);
        }

        internal override void HandleResponse(WolfServiceResp resp)
        {
            
            if (resp.watchAccessoryToken != null && Session.HasProfile)
            {
                // The expiry is in server time, so it is turned into a remaining duration and
                // added to the device's UTC clock; an expiry 60000 ms after server now becomes a
                // device timestamp one minute ahead, whatever the offset between the two clocks.
                long ltime = resp.watchAccessoryToken.expiry - ServerTime.Instance.GetCurrentTimeLong();
                var dt = DateTime.UtcNow.AddMilliseconds(ltime);
                Session.Instance.WatchAccessory.InitWatch(resp.watchAccessoryToken.token, DateUtils.DateTimeToUnixMSTimestamp(dt));
            }
            
            base.HandleResponse(resp);
        }
    }
}
