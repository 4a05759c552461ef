using System.Collections.Generic;
using com.torvinex.wolf.model;

/// <summary>The session's chat rooms by scope, and the players the user has muted (kept on the device).</summary>
public class ChatsManager
{
    private const string MUTED_PREF = "ChatMutedClides";

    private readonly Dictionary<ChatTO.Scope, ChatChannel> channels = new Dictionary<ChatTO.Scope, ChatChannel>();
    private HashSet<string> muted;
    private bool historyRequested;

    public IEnumerable<ChatChannel> Channels
    {
        get { return channels.Values; }
    }

    /// <summary>The channel of a scope; created on demand only when create is set.</summary>
    public ChatChannel FindScopeChannel(ChatTO.Scope scope, bool create = false)
    {
        ChatChannel channel;
        if (!channels.TryGetValue(scope, out channel) && create)
        {
            channel = new ChatChannel(scope);
            channels[scope] = channel;
        }
        return channel;
    }

    /// <summary>Asks the server for the chat history once (again after the alliance chat was cleared); it arrives as chat notifications.</summary>
    public void RequestHistory()
    {
        if (!historyRequested)
        {
            historyRequested = true;
            Session.Instance.Network.Enqueue(new comms.GetChatCommand());
        }
    }

    public void ClearAllianceChats()
    {
        historyRequested = false;
        var channel = FindScopeChannel(ChatTO.Scope.Alliance);
        if (channel != null)
        {
            channel.Clear();
        }
    }

    HashSet<string> Muted
    {
        get
        {
            if (muted == null)
            {
                muted = new HashSet<string>();
                foreach (var clide in UnityEngine.PlayerPrefs.GetString(MUTED_PREF, string.Empty).Split(','))
                {
                    if (clide.Length > 0)
                    {
                        muted.Add(clide);
                    }
                }
            }
            return muted;
        }
    }

    public bool IsMuted(string clide)
    {
        return !string.IsNullOrEmpty(clide) && Muted.Contains(clide);
    }

    public void SetMute(string clide, bool mute)
    {
        if (string.IsNullOrEmpty(clide))
        {
            return;
        }
        bool changed = mute ? Muted.Add(clide) : Muted.Remove(clide);
        if (changed)
        {
            UnityEngine.PlayerPrefs.SetString(MUTED_PREF, string.Join(",", Muted));
            UnityEngine.PlayerPrefs.Save();
        }
    }
}
