using System.Collections.Generic;

/// <summary>
/// The message histories of the chat rooms, by channel id; they outlive the chat presenters, so
/// the platoon and friend rooms come back after a world switch.
/// </summary>
internal static class ChatRoomCache
{
    private static readonly Dictionary<string, MessageHistory> rooms = new Dictionary<string, MessageHistory>();

    private static IServiceClient client;

    /// <summary>
    /// The chat client that new rooms register with.
    /// </summary>
    internal static void SetClient(IServiceClient serviceClient)
    {
        client = serviceClient;
    }

    internal static MessageHistory CreateRoom(string channelId, ChatChannelBase.ChatChannelType channelType)
    {
        MessageHistory history = new MessageHistory(client, channelId, channelType);
        rooms[channelId] = history;
        return history;
    }

    internal static bool TryGetRoom(string channelId, out MessageHistory history)
    {
        return rooms.TryGetValue(channelId, out history);
    }

    internal static IEnumerable<KeyValuePair<string, MessageHistory>> GetRooms()
    {
        return new List<KeyValuePair<string, MessageHistory>>(rooms);
    }

    internal static void Remove(string channelId)
    {
        rooms.Remove(channelId);
    }
}
