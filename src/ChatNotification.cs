using System;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

/// <summary>A chat message (from a player, or a notice shown in the alliance chat), added to its scope's channel.</summary>
public class ChatNotification : NotificationBase
{
    public ChatTO Chat = new ChatTO();
    public BaseAction[] Actions = new BaseAction[0];
    /// <summary>Title for notices that are not player messages; empty for player chat.</summary>
    public string Title = string.Empty;
    public bool IsHistoric;

    public string Clide { get { return Chat.clide; } }
    public string Name { get { return Chat.name; } }
    public string Message { get { return Chat.message; } }

    public override void PopulateFromTo(NotificationTO notificationTo)
    {
        base.PopulateFromTo(notificationTo);
        Chat = notificationTo.chat ?? new ChatTO();
        Actions = Chat.actions ?? new BaseAction[0];
    }

    protected override void OnAddedHistoric()
    {
        base.OnAddedHistoric();
        IsHistoric = true;
        AddToChannel();
    }

    protected override void OnAddedNonHistoric(NotificationPeriod period)
    {
        base.OnAddedNonHistoric(period);
        // The player's own messages sent here were already added as predictions; own messages
        // from earlier (the history arrives live too) still show.
        if (Profile != null && Chat.clide == Profile.Clide && Session.Instance.Chat.FindScopeChannel(Chat.scope, true).ConfirmPrediction(this))
        {
            return;
        }
        AddToChannel();
    }

    void AddToChannel()
    {
        if (Session.Instance.Chat.IsMuted(Chat.clide))
        {
            return;
        }
        Session.Instance.Chat.FindScopeChannel(Chat.scope, true).Add(this, false);
    }

    /// <summary>The local copy of a message the user sends, stamped now.</summary>
    public static ChatNotification CreateUserChat(PlayerProfile profile, string message, ChatChannel channel)
    {
        var chat = new ChatNotification();
        chat.Profile = profile as UserProfile;
        chat.Chat = new ChatTO { scope = channel.Scope, clide = profile.Clide, name = profile.Name, flag = profile.Info.Flag, message = message };
        chat.Type = NotificationType.Chat;
        chat.SetTimestamp(ServerTime.Instance.GetCurrentTime());
        return chat;
    }

    /// <summary>Puts a notice stamped in unix ms into the alliance chat.</summary>
    public static void AddToAllianceChat(string text, long timestamp, bool historic, string title)
    {
        AddToAllianceChat(text, timestamp > 0 ? DateUtils.UnixTimeStampToDateTime(timestamp) : ServerTime.Instance.GetCurrentTime(), historic, title);
    }

    /// <summary>Puts a notice (message of the day, alliance events) into the alliance chat.</summary>
    public static void AddToAllianceChat(string text, DateTime time, bool historic, string title)
    {
        if (!Session.HasInstance)
        {
            return;
        }
        var chat = new ChatNotification();
        chat.Profile = Session.Instance.Profile;
        chat.Chat = new ChatTO { scope = ChatTO.Scope.Alliance, message = text };
        chat.Title = title ?? string.Empty;
        chat.IsHistoric = historic;
        chat.Type = NotificationType.Chat;
        chat.SetTimestamp(time);
        Session.Instance.Chat.FindScopeChannel(ChatTO.Scope.Alliance, true).Add(chat, false);
    }
}
