/*
 * Shows a server-sent system message as a popup or a toast, for AtSync and Live notifications
 * only.
 */
using System;

using com.torvinex.wolf.commands;

public class SystemMessageNotification : NotificationBase
{
	private SystemMessageTO systemMessage;

	public override void PopulateFromTo(NotificationTO notificationTo)
	{
		base.PopulateFromTo(notificationTo);
		this.systemMessage = notificationTo.systemMessage;
	}

	protected override void OnAddedNonHistoric(NotificationPeriod period)
	{
		// Expiry is checked when the notification is added, so an already expired message shows
		// nothing.
		DateTime expiry = DateUtils.UnixTimeStampToDateTime(this.systemMessage.expiry);
		if (ServerTime.Instance.GetCurrentTime() < expiry)
		{
			string message = Lang.Tran(this.systemMessage.langKey, this.systemMessage.fallbackText);
			// If both the translation and the fallback text are empty, nothing is queued.
			if (!string.IsNullOrEmpty(message))
			{
				Session.Instance.Queues.QueueNonBattle(() => 
				{
					// Scope is checked when the queued action runs; scopes other than Popup and
					// Toast display nothing.
					if (this.systemMessage.scope == SystemMessageTO.Scope.Popup)
					{
						BasicDialog.Show(message, null);
					}
					else if (this.systemMessage.scope == SystemMessageTO.Scope.Toast)
					{
						AlertToast.AddToRootUI(message, 10);
					}
				});
			}
		}
	}
}
