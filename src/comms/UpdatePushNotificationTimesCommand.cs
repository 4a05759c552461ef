/*
 * Sends the times at which the player confirmed and dismissed the push-notification prompt.
 * CreateAndEnqueue stores both long values on the command, queues it and returns it. Execute
 * copies them into the request unchanged when the queue runs, with no validation and no local
 * profile change, so the caller decides how the times are encoded.
 */
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

namespace comms
{
	internal class UpdatePushNotificationTimesCommand : WolfServiceCommand
	{
        private long pushNotificationConfirmedTime;
        private long pushNotificationDismissedTime;

		public UpdatePushNotificationTimesCommand() : base()
		{
		}

        public static UpdatePushNotificationTimesCommand CreateAndEnqueue(
                    long pushNotificationConfirmedTime,
                    long pushNotificationDismissedTime)
		{
            var command = new UpdatePushNotificationTimesCommand();
            command.pushNotificationConfirmedTime = pushNotificationConfirmedTime;
            command.pushNotificationDismissedTime = pushNotificationDismissedTime;
            Session.Instance.Network.Enqueue(command);
            return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
            req.updatePushNotificationTimes = new ReqUpdatePushNotificationTimes();
            req.updatePushNotificationTimes.pushNotificationConfirmedTime = this.pushNotificationConfirmedTime;
            req.updatePushNotificationTimes.pushNotificationDismissedTime = this.pushNotificationDismissedTime;
		}
	}
}
