/*
 * Keeps an ordered list of chat channel objects. Each one is built with the service client
 * resolved at injection time and the injected presenter. On injection, cached Platoon and Friend
 * rooms are rebuilt as auto room sessions with the presenter attached. Channels can be removed by
 * leaving or closing them, or detached from a presenter, and GetFirst and GetNext walk the list
 * cyclically.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using Svelto.IoC;

internal sealed class UnitCollection : IEnumerable, IEnumerable<ChatChannelBase>, IDependencyAware
{
    /// <summary>
    /// The service client must be resolved first, because every Add method passes it to the channel
    /// it builds. Cached Platoon and Friend rooms are rebuilt with index 0. Any other type throws,
    /// which stops the loop over the remaining rooms.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        this.serviceClient = this.ConfigProvider.ResolveRuntime();
        foreach (KeyValuePair<string, MessageHistory> keyValuePair in ChatRoomCache.GetRooms())
        {
            switch (keyValuePair.Value.GetConfig())
            {
                case ChatChannelBase.ChatChannelType.Mothership:
                case ChatChannelBase.ChatChannelType.Simulation:
                case ChatChannelBase.ChatChannelType.SinglePlayer:
                    throw new Exception("Unrecognized squad from script, please check server initialization");
                case ChatChannelBase.ChatChannelType.Platoon:
                case ChatChannelBase.ChatChannelType.Friend:
                    this.AddEntityAuto(keyValuePair.Value.GetConfig(), keyValuePair.Key, 0).AddChild(this.EntityContext);
                    break;
                default:
                    throw new Exception("Not managed domain " + keyValuePair.Value.GetConfig());
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    [Inject]
    internal ContextProvider ConfigProvider
    {
        private get
        {
            return this.contextProvider;
        }
        set
        {
            this.contextProvider = value;
        }
    }

    [Inject]
    internal ChatPresenterBase EntityContext
    {
        private get
        {
            return this.chatPresenter;
        }
        set
        {
            this.chatPresenter = value;
        }
    }

    [Inject]
    internal ApplicationModel ApplicationModel
    {
        private get
        {
            return this.applicationModel;
        }
        set
        {
            this.applicationModel = value;
        }
    }

    public int Count()
    {
        return this.channels.Count;
    }

    public IEnumerator<ChatChannelBase> GetEnumerator()
    {
        return this.channels.GetEnumerator();
    }

    public ChatChannelBase AddLocalEntity(string name)
    {
        Utility.Console.Log("Creating a hotjoining squad script");
        LocalEntity localEntity = new LocalEntity(this.serviceClient, this.EntityContext, name);
        this.channels.Add(localEntity);
        return localEntity;
    }

    /// <summary>
    /// Differs from AddEntityAuto only in the last RoomSession argument, which is false here.
    /// </summary>
    public ChatChannelBase AddEntity(ChatChannelBase.ChatChannelType channelType, string name, int index)
    {
        Utility.Console.Log("created squad script");
        RoomSession roomSession = new RoomSession(this.serviceClient, this.EntityContext, channelType, name, index, false);
        this.channels.Add(roomSession);
        return roomSession;
    }

    public ChatChannelBase AddEntityAuto(ChatChannelBase.ChatChannelType channelType, string name, int index)
    {
        Utility.Console.Log("created squad script");
        RoomSession roomSession = new RoomSession(this.serviceClient, this.EntityContext, channelType, name, index, true);
        this.channels.Add(roomSession);
        return roomSession;
    }

    public ChatChannelBase AddDefaultEntity()
    {
        Utility.Console.Log("created hotjoin single player role");
        SinglePlayerSession singlePlayerSession = new SinglePlayerSession(this.serviceClient, this.EntityContext);
        this.channels.Add(singlePlayerSession);
        return singlePlayerSession;
    }

    public ChatChannelBase[] ToArray()
    {
        return this.channels.ToArray();
    }

    /// <summary>
    /// Removing by index always closes the channel.
    /// </summary>
    public void Remove(int index)
    {
        this.Remove(this.channels[index], true);
    }

    /// <summary>
    /// When dispose is false the channel is left, and when it is true the channel is closed. Either
    /// way List.Remove drops only the first matching entry and ignores a channel that is absent.
    /// </summary>
    public void Remove(ChatChannelBase channel, bool dispose)
    {
        Utility.Console.Log("Removing squad script " + channel.GetChannelType());
        if (!dispose)
        {
            channel.LeaveChannel();
        }
        else
        {
            channel.Close();
        }
        this.channels.Remove(channel);
    }

    /// <summary>
    /// Detaches the presenter from the channel and drops the channel from the list without leaving
    /// or closing it.
    /// </summary>
    internal void RemoveWithContext(ChatChannelBase channel, ChatPresenterBase presenter)
    {
        channel.RemoveChild(presenter);
        this.channels.Remove(channel);
    }

    /// <summary>
    /// Close must not change this list while the loop runs, because modifying a List during foreach
    /// throws.
    /// </summary>
    public void RemoveAll()
    {
        Utility.Console.Log("r2sRemoveAllSquads");
        foreach (ChatChannelBase channel in this.channels)
        {
            channel.Close();
        }
        this.channels.Clear();
    }

    /// <summary>
    /// Wraps around, so the last channel's successor is the first. A channel not in the list has
    /// IndexOf -1, so the first channel is returned; with one channel, that channel is its own
    /// successor.
    /// </summary>
    internal ChatChannelBase GetNext(ChatChannelBase channel)
    {
        if (this.channels.Count == 0)
        {
            return null;
        }
        int num = this.channels.IndexOf(channel);
        if (num == this.channels.Count - 1)
        {
            return this.channels[0];
        }
        return this.channels[num + 1];
    }

    internal ChatChannelBase GetFirst()
    {
        if (this.channels.Count == 0)
        {
            return null;
        }
        return this.channels[0];
    }

    private IServiceClient serviceClient;

    private ContextProvider contextProvider;

    private ChatPresenterBase chatPresenter;

    private ApplicationModel applicationModel;

    /// <summary>
    /// Insertion order is the order GetFirst and GetNext follow.
    /// </summary>
    private List<ChatChannelBase> channels = new List<ChatChannelBase>();
}
