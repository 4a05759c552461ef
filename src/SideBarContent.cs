using com.torvinex.wolf.model;
using UnityEngine;

/// <summary>
/// The side panel's pages, one per chat channel: lists the channel's messages (muted players left
/// out), each with the cell for its kind, and follows new messages as they arrive. Text typed into
/// its input goes to the current channel, or to the slash commands when it starts with a slash; a
/// tap on another player's message opens the message's context overlay.
/// </summary>
public class SideBarContent : MonoBehaviour
{
	public SAPooledUITable Table;
	public LabelSymbol MessagePrefab;
	public ChatAllianceRequestItem MembershipRequestPrefab;
	public ChatAlliTroopRequestItem TroopRequestPrefab;
	public ChatMessageContextOverlay ContextOverlayPrefab;
	public UIInput Input;
	public ChatTO.Scope Scope = ChatTO.Scope.Global;

	private ChatChannel channel;

	private void OnEnable()
	{
		ShowPage(Scope);
	}

	private void OnDisable()
	{
		Listen(null);
	}

	/// <summary>Shows the page of a channel.</summary>
	public void ShowPage(ChatTO.Scope scope)
	{
		Scope = scope;
		if (Session.Exists)
		{
			Session.Instance.Chat.RequestHistory();
		}
		Listen(Session.Exists ? Session.Instance.Chat.FindScopeChannel(scope, true) : null);
		RefreshCurrentPage();
	}

	public void ShowGlobal()
	{
		ShowPage(ChatTO.Scope.Global);
	}

	public void ShowAlliance()
	{
		ShowPage(ChatTO.Scope.Alliance);
	}

	/// <summary>Sends the typed text to the current channel, or runs it as a slash command.</summary>
	public void SendClicked()
	{
		string text = Input != null ? Input.value.Trim() : string.Empty;
		if (text.Length == 0 || channel == null)
		{
			return;
		}
		Input.value = string.Empty;
		if (Session.Instance.SlashCmds.IsSlashCommandInput(text))
		{
			Session.Instance.SlashCmds.Execute(text);
			return;
		}
		comms.SendChatCommand.CreateAndEnqueue(text, channel);
	}

	/// <summary>Rebuilds the current page from its channel.</summary>
	public void RefreshCurrentPage()
	{
		if (Table == null || channel == null)
		{
			return;
		}
		ChatsManager chats = Session.Instance.Chat;
		var messages = channel.Messages.FindAll(m => !(m is ChatNotification) || !chats.IsMuted(((ChatNotification)m).Clide));
		Table.Populate<NotificationBase>((table, message, index) => MakeCell(table, message), messages);
	}

	private GameObject MakeCell(SAPooledUITable table, NotificationBase message)
	{
		var membership = message as AllianceMembershipNotification;
		if (membership != null && MembershipRequestPrefab != null)
		{
			ChatAllianceRequestItem item = table.GetPooledInstance(MembershipRequestPrefab);
			item.Set(membership);
			return item.gameObject;
		}
		var troops = message as AllianceTroopDonationRequestNotification;
		if (troops != null && TroopRequestPrefab != null)
		{
			ChatAlliTroopRequestItem item = table.GetPooledInstance(TroopRequestPrefab);
			item.Populate(troops);
			return item.gameObject;
		}
		var chat = message as ChatNotification;
		if (MessagePrefab == null)
		{
			return null;
		}
		LabelSymbol label = table.GetPooledInstance(MessagePrefab);
		label.SetText(chat != null ? (string.IsNullOrEmpty(chat.Title) ? chat.Name : chat.Title) : string.Empty);
		label.SetText2(chat != null ? chat.Message : string.Empty);
		NGUITools.AddMissingComponent<ButtonSymbolMessage>(label.gameObject).OnClickAction = () => OnMessageClicked(label.transform, chat);
		return label.gameObject;
	}

	/// <summary>The context overlay (visit, report, mute) of another player's message.</summary>
	private void OnMessageClicked(Transform cell, ChatNotification chat)
	{
		if (chat == null || string.IsNullOrEmpty(chat.Clide) || chat.Clide == UserProfile.Current.Clide || ContextOverlayPrefab == null)
		{
			return;
		}
		var overlay = RootUI.AddPrefab<ChatMessageContextOverlay>(ContextOverlayPrefab.gameObject);
		overlay.Set(cell, chat.Clide, chat.Name, chat.SrcNotificationTo);
	}

	private void Listen(ChatChannel next)
	{
		if (channel != null)
		{
			channel.Added -= HandleAdded;
			channel.Cleared -= HandleCleared;
		}
		channel = next;
		if (channel != null)
		{
			channel.Added += HandleAdded;
			channel.Cleared += HandleCleared;
		}
	}

	private void HandleAdded(ChatChannel c, NotificationBase message)
	{
		RefreshCurrentPage();
	}

	private void HandleCleared(ChatChannel c)
	{
		RefreshCurrentPage();
	}
}
