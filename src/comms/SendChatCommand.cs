/*
 * Sends chat messages and shared battle replays to a chat channel. CreateAndEnqueue queues a plain
 * message and asks for an early flush. StartShareReplay checks CanShareReplay, asks the player for
 * a message, checks again, and queues a message that carries a ShowReplayAction to the
 * alliance-scope channel. Execute fills the send request, adds a predicted copy of the chat to the
 * channel for the local client, and tracks the send.
 */
using com.torvinex.wolf.model;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using System.Collections.Generic;

namespace comms
{
	class SendChatCommand : WolfServiceCommand
	{
		private string message;
		private ChatChannel channel;
		private BaseAction action;

		public static void CreateAndEnqueue(string message, ChatChannel channel)
		{
			Session.Instance.Network.Enqueue(new SendChatCommand
			{
				message = message,
				channel = channel
			});
			Session.Instance.Network.FlushASAP();
		}
		
		/// <summary>
		/// Sharing needs a result with a battle id, membership of an alliance, the current player
		/// as attacker or defender, and the shareReplay feature, which counts as off when unset.
		/// </summary>
		public static bool CanShareReplay(BattleResultTO battleResult)
		{
			return battleResult != null
				&& !string.IsNullOrEmpty(battleResult.battleId)
				&& UserProfile.Current.Alliance != null // Must be in an alliance 
				&& (battleResult.attackerClide == UserProfile.Current.Clide || battleResult.defenderClide == UserProfile.Current.Clide) // Must be the player's battle
				&& ConfigUtils.Resolve(Config.Shared.feature.shareReplay, false); // Must have shareReplay on.
		}

		public static void StartShareReplay(BattleResultTO battleResult, System.Action<bool> onEnded = null)
		{
			// onEnded gets false whenever nothing is shared, here and also when the dialog is
			// cancelled or the second check fails.
			if (!CanShareReplay(battleResult))
			{
				if (onEnded != null)
				{
					onEnded(false);
				}
				return;
			}
			
			// Ask for the message
			MessageEntryDialog.Show(Lang.Tran("replay-share-title", "Share replay"),
			                        inputPreferredText: null, 
			                        submitButtonKey: Lang.Tran("replay-share-cta", "Share"),
			                        onDialogEnd: (dialog) => {
				// The check is repeated because alliance membership or config can change while the
				// dialog is open.
				if (dialog.Submitted && CanShareReplay(battleResult))
				{	
					// Build ShowReplayAction
					var action = new ShowReplayAction(Config.GameHandle.Root);
					action.replayId = battleResult.battleId;
					action.attackerClide = battleResult.attackerClide;
					action.battleType = battleResult.type;

					var channel = Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance);
					// An empty input falls back to the translated share title as the message text.
					Session.Instance.Network.Enqueue(new SendChatCommand
					                                 {
						message = string.IsNullOrEmpty(dialog.InputValue) ? Lang.TranWithoutDebug("replay-share-title", "Share replay") : dialog.InputValue,
						channel = channel,
						action = action
					});
					
					AlertToast.AddToRootUI(Lang.Tran("replay-share-shared", "Shared replay to Kingdom Chat"), 10);					
					if (onEnded != null)
					{
						onEnded(true);
					}
				}
				else if (onEnded != null)
				{
					onEnded(false);
				}
			});
		}

		protected override void Execute(WolfServiceReq req)
		{
			var sendReq = new ReqSendChat
			{
				message = message,
			};
			channel.PopulateSendReqScope(sendReq);
			req.sendChat = sendReq;
			
			// Predict the chat for local client only
			var chat = ChatNotification.CreateUserChat(Session.Instance.Profile, message, channel);
			// An attached action goes into both the request and the predicted chat, so the local
			// copy shows the same action.
			if (action != null)
			{
				ArrayUtils.AddToArray(ref sendReq.actions, action);
				chat.Actions = new BaseAction[] { action };
			}
			channel.Add(chat, true);

			// Analytics
			var dict = new Dictionary<string, string>();
			// The message length, not its content, is reported as the quantity.
			dict.Add(Analytics.RetentionMetrics.IG_ITEM_QUANTITY, message.Length.ToString());
			dict.Add(Analytics.RetentionMetrics.IG_ITEM_GROUP, channel.Scope.ToString());
			Analytics.TrackEvent (Analytics.RetentionMetrics.CHAT_SEND, dict);
		}
	}
}
