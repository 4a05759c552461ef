using System;
using System.Collections.Generic;
using com.torvinex.wolf.commands;
using com.torvinex.wolf.model;

/// <summary>One chat room (global or alliance): its messages, oldest first, including local predictions.</summary>
public class ChatChannel
{
    public const int MAX_MESSAGES = 200;

    public readonly ChatTO.Scope Scope;
    public readonly List<NotificationBase> Messages = new List<NotificationBase>();

    public event Action<ChatChannel, NotificationBase> Added;
    public event Action<ChatChannel> Cleared;

    public ChatChannel(ChatTO.Scope scope)
    {
        Scope = scope;
    }

    public void PopulateSendReqScope(ReqSendChat req)
    {
        req.scope = Scope;
    }

    /// <summary>Adds a message; a prediction is the local copy of the player's own message, shown before the server echoes it.</summary>
    public void Add(NotificationBase chat, bool isPrediction)
    {
        Messages.Add(chat);
        if (Messages.Count > MAX_MESSAGES)
        {
            Messages.RemoveAt(0);
        }
        if (Added != null)
        {
            Added(this, chat);
        }
    }

    public void Clear()
    {
        Messages.Clear();
        if (Cleared != null)
        {
            Cleared(this);
        }
    }
}
