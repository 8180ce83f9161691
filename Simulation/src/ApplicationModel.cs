using System;
using Svelto.IoC;

/// <summary>
/// The chat's three friend slots: which friend each private chat tab holds. Asking for a friend's
/// chat takes the first free slot and opens the friend's chat channel, or answers why it cannot.
/// </summary>
internal sealed class ApplicationModel
{
    internal enum ClientState
    {
        Ok,
        AlreadyExists,
        TooMany,
        TheyTooMany
    }

    public void RequestFriendList(string friendName, Action<ClientState> onAnswer)
    {
        if (FindSlot(friendName) >= 0)
        {
            onAnswer(ClientState.AlreadyExists);
            return;
        }

        int slot = Array.IndexOf(_friends, null);
        if (slot < 0)
        {
            onAnswer(ClientState.TooMany);
            return;
        }

        _friends[slot] = friendName;
        Chat.CreateChannel(ChatChannelBase.ChatChannelType.Friend, friendName, -1);
        onAnswer(ClientState.Ok);
    }

    public void RemoveFriendList(string friendName)
    {
        int slot = FindSlot(friendName);
        if (slot >= 0)
        {
            _friends[slot] = null;
            Chat.LeaveChannelByName(friendName);
        }
    }

    public string GetName(int slot)
    {
        return _friends[slot] ?? string.Empty;
    }

    /// <summary>Which slots hold a friend.</summary>
    public bool[] GetUsedSlots()
    {
        bool[] used = new bool[FriendSlots];
        for (int i = 0; i < FriendSlots; i++)
            used[i] = _friends[i] != null;
        return used;
    }

    /// <summary>The slot of the friend's chat, or -1.</summary>
    public int FindSlot(string friendName)
    {
        return Array.IndexOf(_friends, friendName);
    }

    /// <summary>The chat channel id of the slot: its friend's name.</summary>
    public string GetChannelId(int slot)
    {
        return _friends[slot];
    }

    /// <summary>Whether the slot holds a friend.</summary>
    public bool IsSlotUsed(int slot)
    {
        return _friends[slot] != null;
    }

    [Inject]
    internal ChatPresenterBase Chat { private get; set; }

    const int FriendSlots = 3;
    readonly string[] _friends = new string[FriendSlots];
}
