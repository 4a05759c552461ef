/*
 * Starts an in-app purchase on the server for a bundle, which can be tied to a time-limited
 * bundle. CreateAndEnqueue puts the command on the network queue. The two Request overloads
 * instead execute it directly and pass the response, or an offline notice, to the callbacks. In
 * every case Execute sends the bundle id, the store type and the current server time.
 */
using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.liveconfig;

namespace comms
{
	internal class StartPurchaseCommand : WolfServiceCommand
	{
        private InAppPurchaseBundle bundle;
        private TimeLimitedBundle timeLimitedBundle;

		public StartPurchaseCommand() : base()
		{
		}

		public static void CreateAndEnqueue(InAppPurchaseBundle bundle)
		{
		    StartPurchaseCommand command = new StartPurchaseCommand();
		    command.bundle = bundle;

			Session.Instance.Network.Enqueue(command);
		}

		protected override void Execute(WolfServiceReq req)
		{
			req.startPurchase = new ReqStartPurchase();

			req.startPurchase.bundleId = this.bundle.id;
			req.startPurchase.storeType = WolfIAP.GetStoreType();
			req.startPurchase.purchaseTime = ServerTime.Instance.GetCurrentTimeLong();
		    // Without a time-limited bundle, as with CreateAndEnqueue and the first Request
		    // overload, the id is sent as an empty string.
		    req.startPurchase.timeLimitedBundleId = this.timeLimitedBundle == null ? string.Empty : this.timeLimitedBundle.id;
		}
		
		public static void Request(InAppPurchaseBundle _bundle, Action<WolfServiceResp> onResponse, Action onOffline)
		{
		    var command = new StartPurchaseCommand
		    {
		        bundle = _bundle
		    };
		    command.Execute(onResponse, onOffline);
		}
		
		public static void Request(TimeLimitedBundle _timeLimitedBundle, InAppPurchaseBundle _bundle, Action<WolfServiceResp> onResponse, Action onOffline)
		{
		    var command = new StartPurchaseCommand
		    {
		        timeLimitedBundle = _timeLimitedBundle,
                bundle = _bundle
		    };
		    command.Execute(onResponse, onOffline);
		}
	}
}
