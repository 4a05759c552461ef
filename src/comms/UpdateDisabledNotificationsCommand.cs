/*
 * Sends the player's disabled notification preferences. CreateAndEnqueue stores the sequence and
 * queues the command. Execute materialises the sequence with ToArray only when it runs, so a lazy
 * sequence is evaluated at send time, and appends the items to the request's disabledNotifications
 * array through ArrayUtils.AddToArray.
 */
using System.Collections.Generic;
using System.Linq;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;
using com.torvinex.wolf.config;

namespace comms
{
	internal class UpdateDisabledNotificationsCommand : WolfServiceCommand
	{
        private IEnumerable<NotificationPref> disabledNotifications;

		public UpdateDisabledNotificationsCommand() : base()
		{
		}

        public static UpdateDisabledNotificationsCommand CreateAndEnqueue(IEnumerable<NotificationPref> disabledNotifications)
		{
            UpdateDisabledNotificationsCommand command = new UpdateDisabledNotificationsCommand();
            command.disabledNotifications = disabledNotifications;
            Session.Instance.Network.Enqueue(command);
            return command;
		}

		protected override void Execute(WolfServiceReq req)
		{
            req.updateDisabledNotifications = new ReqUpdateDisabledNotifications();
            ArrayUtils.AddToArray(ref req.updateDisabledNotifications.disabledNotifications, disabledNotifications.ToArray());
		}
	}
}
