/*
 * Represents one chat channel. Subclasses supply channelId, chatService and roomCache, and the
 * channel joins, sends, leaves and closes through the service while keeping its messages in a
 * MessageHistory. Incoming messages reach HandleMessage, which relays them to every registered
 * child with this channel as the sender. Removing the last child clears this channel as the
 * history's listener. Failures are logged locally and remotely, and two of the three error
 * handlers also show a localized message through the presenter.
 */
using System;
using System.Collections.Generic;

internal abstract class ChatChannelBase : IMessageHandler
{
    /// <summary>
    /// The constructor does not set these three fields, so subclasses must assign them before
    /// Connect, SendMessage, Rejoin or GetMessages run, because those methods use them without a
    /// null check.
    /// </summary>
    protected string channelId;
    protected IServiceClient chatService;
    protected MessageHistory roomCache;
    private ChatPresenterBase presenter;

    public abstract ChatChannelType GetChannelType();

    private List<IMessageHandler> children = new List<IMessageHandler>();

    public ChatChannelBase(ChatPresenterBase a)
    {
        presenter = a;
    }

    public string GetChannelId()
    {
        return channelId;
    }

    public virtual void SendMessage(TaggedRequest a, Action b)
    {
        // The reason-code callback uses the enum member's name as the string-table key and shows
        // the resulting text. An exception goes to HandleSendError instead, and b is handed to the
        // service unchanged.
        chatService.JoinChatChannel(GetChannelType(), channelId, a.GetLabel(), b, delegate (ChatReasonCode g)
        {
            presenter.ShowMessage(StringTableBase<StringTable>.Instance.GetString(g.ToString()));
        }, new Action<Exception>(HandleSendError), a.isTagged);
    }

    public virtual void Close()
    {
        // With no service, only the cache entry is dropped. A failed info request is logged but
        // never shown to the user.
        if (chatService != null)
        {
            chatService.RemoveFriend(channelId);
            chatService.RequestChannelInfo(channelId, new Action<Exception>(HandleLoadError));
        }
        ChatRoomCache.Remove(channelId);
    }

    public virtual void LeaveChannel()
    {
        if (chatService != null)
        {
            chatService.RemoveFriend(channelId);
        }
        ChatRoomCache.Remove(channelId);
    }

    public List<ChatMessage2> GetMessages()
    {
        return roomCache.GetRecentMessages();
    }

    public void AddMessage(ChatMessage2 a)
    {
        roomCache.Record(a);
    }

    public void AddChild(IMessageHandler a)
    {
        children.Add(a);
    }

    public void RemoveChild(IMessageHandler a)
    {
        children.Remove(a);
        // This undoes Detach once there is nothing left to relay to. List.Remove drops only the
        // first match, so a child added twice must be removed twice.
        if (children.Count == 0)
        {
            roomCache.ClearListener(this);
        }
    }

    public void HandleMessage(ChatMessage2 a, object b)
    {
        // The incoming sender b is ignored. If a child adds or removes children during this loop,
        // the List enumerator throws InvalidOperationException.
        foreach (IMessageHandler child in children)
        {
            child.HandleMessage(a, this);
        }
    }

    internal void AddChatMessage(ChatMessage2 a)
    {
        AddMessage(a);
    }

    internal void AddSystemMessage(LocalizedLabel a)
    {
        AddMessage(a);
    }

    public void Connect()
    {
        // Connect and the parameterless Rejoin make the identical call with -1. Rejoin(int) passes
        // its own value in that slot.
        chatService.JoinRoom(GetChannelType(), channelId, new Action<Exception>(HandleError), -1);
    }

    protected virtual void Rejoin()
    {
        chatService.JoinRoom(GetChannelType(), channelId, new Action<Exception>(HandleError), -1);
    }

    protected virtual void Rejoin(int a)
    {
        chatService.JoinRoom(GetChannelType(), channelId, new Action<Exception>(HandleError), a);
    }

    protected virtual void Detach()
    {
        roomCache.SetListener(this);
    }

    protected MessageHistory GetOrCreateRoom()
    {
        MessageHistory a;
        // Channels with the same id share one history from ChatRoomCache, and a missing one is
        // created with this channel's type.
        if (!ChatRoomCache.TryGetRoom(channelId, out a))
        {
            a = ChatRoomCache.CreateRoom(channelId, GetChannelType());
        }
        return a;
    }

    protected void HandleError(Exception a)
    {
        presenter.ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700096909)));
        Utility.Console.LogException(a);
        RemoteLogger.LogException(a);
    }

    protected void HandleLoadError(Exception a)
    {
        Utility.Console.LogException(a);
        RemoteLogger.LogException(a);
    }

    private void HandleSendError(Exception a)
    {
        presenter.ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700096938)));
        Utility.Console.LogException(a);
        RemoteLogger.LogException(a);
    }

    public enum ChatChannelType
    {
        Mothership,
        Simulation,
        Platoon,
        Friend,
        SinglePlayer,
        Custom,
    }
}
