using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using System.Collections.Generic;

namespace comms
{
	class SetInAppPurchaseTimelinesCommand : WolfServiceCommand
	{
		private List<TimelineStatusTO> timers;

		public static void CreateAndEnqueue(List<TimelineStatusTO> timers)
		{
			// Enqueuing is deferred, so the command is only built once the transition has been
			// released.
			System.Action enqueueCommand = delegate {
				Session.Instance.Network.Enqueue(new SetInAppPurchaseTimelinesCommand()
				                                 {
					timers = timers
				});
			};

			// Let the transition complete before sending this, because the transition time factors are lost in the RPC, meaning
			// that skipping the transition can't be processed properly.
			Transition.WhenReleased(enqueueCommand);
		}

		protected override void Execute(WolfServiceReq req)
		{
			req.setInAppPurchaseTimelines = new ReqSetInAppPurchaseTimelines();
			ArrayUtils.AddToArray(ref req.setInAppPurchaseTimelines.timers, timers);

			// Update my profile watchKeeper TOs.
			UserProfile profile = Session.Instance.Profile;
			ProfileExtraTO profileExtra = profile.profileExtraTo;
			// The profile list is cleared and then refilled, so it ends up matching the sent
			// timers exactly instead of being added to.
			ArrayUtils.ClearArray(ref profileExtra.timelineStatuses);
			ArrayUtils.AddToArray(ref profileExtra.timelineStatuses, timers);
		}
	}
}
