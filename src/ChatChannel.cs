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
    private readonly List<ChatNotification> predictions = new List<ChatNotification>();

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
        if (isPrediction && chat is ChatNotification)
        {
            predictions.Add((ChatNotification)chat);
        }
        if (Messages.Count > MAX_MESSAGES)
        {
            Messages.RemoveAt(0);
        }
        if (Added != null)
        {
            Added(this, chat);
        }
    }

    /// <summary>True when the server's copy of the user's own message matches a prediction still waiting for it (which it then consumes).</summary>
    public bool ConfirmPrediction(ChatNotification echo)
    {
        int index = predictions.FindIndex(p => p.Clide == echo.Clide && p.Message == echo.Message);
        if (index < 0)
        {
            return false;
        }
        predictions.RemoveAt(index);
        return true;
    }

    public void Clear()
    {
        Messages.Clear();
        predictions.Clear();
        if (Cleared != null)
        {
            Cleared(this);
        }
    }
}
