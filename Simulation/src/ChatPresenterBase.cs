using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal abstract partial class ChatPresenterBase : IMessageHandler, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Channel that typed input is sent to and whose messages are shown; null after a chat
    /// disconnect until a channel is selected again.
    /// </summary>
    protected ChatChannelBase currentChannel;

    /// <summary>
    /// Chat starts active; the lobby turns it off while it builds and on again after.
    /// </summary>
    protected bool isChatActive = true;

    private string platoonId;

    private IServiceClient serviceClient;

    /// <summary>
    /// Sends queued while chat is not connected; run once on connect, dropped if the connection
    /// fails.
    /// </summary>
    private Action pendingActions;

    private ChatPresenter chatView;

    private ConsoleCommandRegistry chatInput;

    private ChatCommandHandler blockList;

    private UnitCollection channelList;

    private ChatMessageSender whisperService;

    private ApplicationModel friendChannels;

    private ContextProvider readinessSource;

    private IServiceRequestFactory serviceRequests;

    private IPlayerLevel playerLevels;

    private ILeagueChangeNotifier leagueNotifier;

    private RemoteSettings chatNetwork;

    private IDispatchWorldSwitching worldSwitchDispatcher;

    private ProfanityFilter notifications;

    private bool isLoaded;

    internal abstract bool CanChat();

    protected abstract void ResetChannel();

    protected abstract void SendGlobal();

    protected abstract void SendTeam();

    protected abstract bool IsGlobalEnabled();

    protected abstract bool IsTeamEnabled();

    protected abstract bool IsSimulationTeamed();

    protected abstract void OnReady();

    protected ChatPresenterBase()
    {
    }

    [Inject]
    internal ChatPresenter ChatView
    {
        get
        {
            return chatView;
        }

        set
        {
            chatView = value;
        }
    }

    [Inject]
    internal ConsoleCommandRegistry ChatInput
    {
        private get
        {
            return chatInput;
        }

        set
        {
            chatInput = value;
        }
    }

    [Inject]
    internal ChatCommandHandler BlockList
    {
        private get
        {
            return blockList;
        }

        set
        {
            blockList = value;
        }
    }

    [Inject]
    internal UnitCollection ChannelList
    {
        get
        {
            return channelList;
        }

        set
        {
            channelList = value;
        }
    }

    [Inject]
    internal ChatMessageSender WhisperService
    {
        get
        {
            return whisperService;
        }

        set
        {
            whisperService = value;
        }
    }

    [Inject]
    internal ApplicationModel FriendChannels
    {
        get
        {
            return friendChannels;
        }

        set
        {
            friendChannels = value;
        }
    }

    [Inject]
    internal ContextProvider ReadinessSource
    {
        private get
        {
            return readinessSource;
        }

        set
        {
            readinessSource = value;
        }
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return serviceRequests;
        }

        set
        {
            serviceRequests = value;
        }
    }

    [Inject]
    internal IPlayerLevel PlayerLevels
    {
        private get
        {
            return playerLevels;
        }

        set
        {
            playerLevels = value;
        }
    }

    [Inject]
    internal ILeagueChangeNotifier LeagueNotifier
    {
        private get
        {
            return leagueNotifier;
        }

        set
        {
            leagueNotifier = value;
        }
    }

    [Inject]
    internal RemoteSettings ChatNetwork
    {
        get
        {
            return chatNetwork;
        }

        set
        {
            chatNetwork = value;
        }
    }

    [Inject]
    internal IDispatchWorldSwitching WorldSwitchDispatcher
    {
        private get
        {
            return worldSwitchDispatcher;
        }

        set
        {
            worldSwitchDispatcher = value;
        }
    }

    [Inject]
    internal ProfanityFilter Notifications
    {
        get
        {
            return notifications;
        }

        set
        {
            notifications = value;
        }
    }

    public bool IsLoaded()
    {
        return isLoaded;
    }

    private void SetLoaded(bool loaded)
    {
        isLoaded = loaded;
    }

    public virtual ChatType DefaultChatType()
    {
        return ChatType.Global;
    }

    /// <summary>
    /// Must run after injection. If chat is already connected, setup completes at once; otherwise
    /// it waits for the client callback.
    /// </summary>
    protected void SetupChat()
    {
        ChatView.SetToggles(HasPlatoonChannel(), FriendChannels.GetUsedSlots());
        serviceClient = ReadinessSource.ResolveRuntime();
        ChatRoomCache.SetClient(serviceClient);
        if (!serviceClient.IsConnectedToChat())
        {
            serviceClient.AddConnectListener(OnConnected);
        }
        else
        {
            OnConnected();
        }

        // Each world switch re-adds the settings listeners and fetches settings again, which
        // reloads the profanity dictionary.
        WorldSwitchDispatcher.OnWorldJustSwitched += (bool switched) => { OnWorldSwitched(); };
        // Two command names share one whisper handler; both are unregistered on destruction.
        ChatInput.RegisterCommand(ResourceStrings.Lookup(-700098438), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Everyone,
                                  StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098462)), HandleWhisperCommand);
        ChatInput.RegisterCommand(ResourceStrings.Lookup(-700098492), ConsoleCommandRegistry.RegisteredCommand.CommandPermission.Everyone,
                                  StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098486)), HandleWhisperCommand);
    }

    /// <summary>
    /// Channels are removed from a copy of the list, because removing while enumerating the live
    /// collection would throw.
    /// </summary>
    public virtual void OnFrameworkDestroyed()
    {
        UnregisterHandlers();
        ResetChannel();
        foreach (ChatChannelBase channel in ChannelList.ToArray())
        {
            ChannelList.RemoveWithContext(channel, this);
        }

        ChatInput.UnregisterCommand(ResourceStrings.Lookup(-700098438));
        ChatInput.UnregisterCommand(ResourceStrings.Lookup(-700098492));
        serviceClient.RemoveConnectListener(OnConnected);
        serviceClient.RemoveDisconnectListener(OnChatDisconnected);
        serviceClient.RemoveConnectListener(OnChatReconnected);
    }

    /// <summary>
    /// Private and localized messages are only shown for the current channel; other channel
    /// messages flash their tab instead.
    /// </summary>
    public void HandleMessage(ChatMessage2 message, object context)
    {
        if (!ChatNetwork.IsEnabled())
        {
            return;
        }

        if (message is PrivateMessage || message is LocalizedTextItem || message is LocalizedLabel)
        {
            if ((ChatChannelBase)context != currentChannel)
            {
                return;
            }
        }

        bool show = false;
        // Messages without a sender name cannot be blocked, so they always pass the block check.
        if (!(message is INameProvider))
        {
            show = true;
        }
        else if (!BlockList.ContainsUser(((INameProvider)message).GetName()))
        {
            show = true;
        }

        if (show)
        {
            // Censoring rewrites the message text in place, so later reads of it see the filtered
            // text.
            if (message.CanStart())
            {
                message.Rename(Notifications.Censor(message.GetLabel()));
            }

            ChatChannelBase channel = context as ChatChannelBase;
            if (channel == currentChannel)
            {
                DisplayMessage(message);
            }
            else if (channel.GetChannelType() == ChatChannelBase.ChatChannelType.Friend)
            {
                int friendIndex = FriendChannels.FindSlot(((LevelRecord)message).sender.name);
                ChatView.ShowChannelFlash(channel.GetChannelType(), message, friendIndex);
            }
            else
            {
                ChatView.ShowChannelFlash(channel.GetChannelType(), message, 0);
            }
        }
    }

    internal void ProcessInput(string input)
    {
        // Input that starts with the command prefix is run as a console command, minus its first
        // character.
        if (input.StartsWith(ResourceStrings.Lookup(-700098133)))
        {
            ChatInput.ExecuteCommand(input.Substring(1));
        }
        else
        {
            uint level = PlayerLevels.GetPlayerLevel();
            string text;
            // Players below level 50 have the matched pattern stripped from their text before it
            // is sent.
            if (level < 50)
            {
                text = Regex.Replace(input, ResourceStrings.Lookup(-700098157), string.Empty);
            }
            else
            {
                text = input;
            }

            SendChatMessage(text, text);
        }
    }

    internal void SendByChatType(ChatType chatType)
    {
        switch (chatType)
        {
            case ChatType.Global:
                SendGlobal();
                break;
            case ChatType.Team:
                SendTeam();
                break;
            case ChatType.Platoon:
                SelectPlatoon();
                break;
            case ChatType.Friend1:
                SelectFriend(0);
                break;
            case ChatType.Friend2:
                SelectFriend(1);
                break;
            case ChatType.Friend3:
                SelectFriend(2);
                break;
        }
    }

    internal bool IsChatTypeAvailable(ChatType chatType)
    {
        switch (chatType)
        {
            case ChatType.Global:
                return IsGlobalEnabled();
            case ChatType.Team:
                return IsTeamEnabled();
            case ChatType.Platoon:
                return HasPlatoonChannel();
            case ChatType.Friend1:
                return IsFriendSlotAvailable(0);
            case ChatType.Friend2:
                return IsFriendSlotAvailable(1);
            case ChatType.Friend3:
                return IsFriendSlotAvailable(2);
            default:
                // Any chat type not listed here is treated as a programming error.
                throw new Exception(ResourceStrings.Lookup(-700096451));
        }
    }

    internal void SendRaw(string text)
    {
        ChatView.StartPrivateMessage(text);
    }

    internal void SelectChannel(ChatChannelBase channel)
    {
        currentChannel = channel;
        ChatMessage2[] messages = GetChannelMessages(channel);
        ChatView.ShowMessages(messages);
        ChatView.SetToggles(HasPlatoonChannel(), FriendChannels.GetUsedSlots());
    }

    internal void LeaveChannelByName(string name)
    {
        ChatChannelBase channel = ChannelList.FirstOrDefault(candidate => candidate.GetChannelId() == name);
        LeaveChannel(channel);
    }

    internal void LeaveChannel(ChatChannelBase channel)
    {
        // Read before removal, since removing the channel changes what counts as current.
        bool wasCurrent = currentChannel == channel;
        ChannelList.Remove(channel, true);
        if (wasCurrent)
        {
            ChatView.SelectNextChannel();
        }
        else
        {
            currentChannel = ChannelList.GetNext(currentChannel);
            ChatView.SetToggles(HasPlatoonChannel(), FriendChannels.GetUsedSlots());
        }
    }

    internal ChatChannelBase CreateChannel(ChatChannelBase.ChatChannelType channelType, string channelId, int capacity)
    {
        ChatChannelBase channel = ChannelList.AddEntity(channelType, channelId, capacity);
        channel.AddChild(this);
        ChatView.SetToggles(HasPlatoonChannel(), FriendChannels.GetUsedSlots());
        return channel;
    }

    /// <summary>
    /// Returns null, not an empty array, when there are no channels. A null channel falls back to
    /// the first channel.
    /// </summary>
    internal ChatMessage2[] GetChannelMessages(ChatChannelBase channel)
    {
        if (ChannelList.Count() > 0)
        {
            if (channel == null)
            {
                channel = ChannelList.GetFirst();
            }

            List<ChatMessage2> messages = channel.GetMessages();
            // Blocked senders are filtered on every read, so changes to the block list apply to
            // history too.
            messages.RemoveAll(IsFromBlockedUser);
            foreach (ChatMessage2 message in messages)
            {
                if (message.CanStart())
                {
                    message.Rename(Notifications.Censor(message.GetLabel()));
                }
            }

            return messages.ToArray();
        }

        return null;
    }

    /// <summary>
    /// A platoon channel exists only for an initialized party with at least two joined members. A
    /// new party id replaces the old channel, for example party A to party B means leave A and then
    /// create B if B has 2 or more members.
    /// </summary>
    internal void UpdatePlatoon(Party party)
    {
        ChatChannelBase platoonChannel = ChannelList.FirstOrDefault(IsPlatoon);
        bool initialized = party.IsInitialized();
        if (initialized)
        {
            bool createChannel = false;
            if (platoonChannel == null)
            {
                createChannel = party.CountJoinedMembers() >= 2;
            }
            else if (party.GetId() != platoonId)
            {
                LeaveChannel(platoonChannel);
                createChannel = party.CountJoinedMembers() >= 2;
            }

            if (createChannel)
            {
                platoonId = party.GetId();
                // A capacity of -1 is passed for platoon channels.
                CreateChannel(ChatChannelBase.ChatChannelType.Platoon, party.GetId(), -1);
            }
        }
        else
        {
            platoonId = null;
            if (platoonChannel != null)
            {
                LeaveChannel(platoonChannel);
            }
        }
    }

    internal void SelectPlatoon()
    {
        SelectChannelOfType(ChatChannelBase.ChatChannelType.Platoon);
    }

    internal bool HasPlatoonChannel()
    {
        return ChannelList.Any(IsPlatoonChannel);
    }

    internal ChatRoomType GetChannelKind()
    {
        if (currentChannel != null)
        {
            switch (currentChannel.GetChannelType())
            {
                case ChatChannelBase.ChatChannelType.Mothership:
                    return ChatRoomType.Global;
                case ChatChannelBase.ChatChannelType.Simulation:
                    return IsSimulationTeamed() ? ChatRoomType.Team : ChatRoomType.Battle;
                case ChatChannelBase.ChatChannelType.SinglePlayer:
                    return ChatRoomType.Battle;
                case ChatChannelBase.ChatChannelType.Platoon:
                    return ChatRoomType.Platoon;
                case ChatChannelBase.ChatChannelType.Friend:
                    return ChatRoomType.Friend;
                default:
                    return ChatRoomType.Global;
            }
        }

        return ChatRoomType.Global;
    }

    internal int GetChannelCount()
    {
        return Enumerable.Count(ChannelList);
    }

    internal int CountChannelsOfType(ChatChannelBase.ChatChannelType channelType)
    {
        return ChannelList.Count(channel => channel.GetChannelType() == channelType);
    }

    internal bool HasChannelOfType(ChatChannelBase.ChatChannelType channelType)
    {
        return ChannelList.Any(channel => channel.GetChannelType() == channelType);
    }

    internal bool IsReadyToChat()
    {
        return serviceClient != null && serviceClient.IsConnectedToChat();
    }

    internal bool HasPendingLoad()
    {
        return serviceClient != null && serviceClient.IsLoggedIn();
    }

    internal void SetChatActive(bool active)
    {
        isChatActive = active;
        ChatView.SetInputEnabled(isChatActive && ChatNetwork.IsEnabled());
    }

    internal void SelectFriendChannel(int index)
    {
        switch (index)
        {
            case 0:
                ChatView.SetWidgetToggle(ChatType.Friend1);
                break;
            case 1:
                ChatView.SetWidgetToggle(ChatType.Friend2);
                break;
            case 2:
                ChatView.SetWidgetToggle(ChatType.Friend3);
                break;
        }
    }

    /// <summary>
    /// When not connected, the send is queued and runs after OnConnected; a connection failure
    /// clears the queue instead.
    /// </summary>
    protected virtual void SendChatMessage(string message, string text)
    {
        if (IsReadyToChat())
        {
            SendToChannel(message, text, false);
        }
        else
        {
            pendingActions += () => SendToChannel(message, text, false);
            serviceClient.Disconnect(OnConnectionFailed);
        }
    }

    protected void QueueChatMessage(string message, string text)
    {
        if (IsReadyToChat())
        {
            SendToChannel(message, text, true);
        }
        else
        {
            pendingActions += () => SendToChannel(message, text, true);
            serviceClient.Disconnect(OnConnectionFailed);
        }
    }

    private void OnConnectionFailed()
    {
        pendingActions = null;
        ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098173)));
        ChatView.SetToggles(HasPlatoonChannel(), FriendChannels.GetUsedSlots());
    }

    /// <summary>
    /// The local echo is added only after the server accepts the send, from its callback.
    /// </summary>
    private void SendToChannel(string message, string text, bool flag)
    {
        currentChannel.SendMessage(new TaggedRequest(message, flag), () =>
        {
            ChatView.ClearNotifications();
            EchoMessage(text, flag);
        });
    }

    protected void OnWorldSwitched()
    {
        RegisterHandlers();
        ChatNetwork.FetchSettings(ServiceRequests);
    }

    protected virtual void RegisterHandlers()
    {
        ChatNetwork.AddLoadedListener(OnSettingsLoaded);
        ChatNetwork.AddVersionListener(OnDictionaryChanged);
    }

    protected virtual void UnregisterHandlers()
    {
        ChatNetwork.RemoveLoadedListener(OnSettingsLoaded);
        ChatNetwork.RemoveVersionListener(OnDictionaryChanged);
    }

    /// <summary>
    /// Swaps listeners so the next connect runs the reconnect handler instead of this one.
    /// </summary>
    protected virtual void OnChatDisconnected()
    {
        currentChannel = null;
        ChatView.SetToggles(HasPlatoonChannel(), FriendChannels.GetUsedSlots());
        serviceClient.RemoveDisconnectListener(OnChatDisconnected);
        serviceClient.AddConnectListener(OnChatReconnected);
    }

    /// <summary>
    /// Loaded is set and OnReady runs before queued sends, so those sends see a ready state. The
    /// queue is cleared after it runs, so each send happens once.
    /// </summary>
    private void OnConnected()
    {
        serviceClient.AddDisconnectListener(OnChatDisconnected);
        SetLoaded(true);
        OnReady();
        if (pendingActions != null)
        {
            pendingActions();
            pendingActions = null;
        }
    }

    private void OnSettingsLoaded(Dictionary<string, string> settings, string dictionary)
    {
        Notifications.LoadDictionary(dictionary);
    }

    private void OnDictionaryChanged(string dictionary)
    {
        Notifications.LoadDictionary(dictionary);
    }

    /// <summary>
    /// Builds the local copy of a sent message with level, roles and league details.
    /// </summary>
    private void EchoMessage(string text, bool flag)
    {
        RequestCallerRoles(roles =>
        {
            int level = (int)PlayerLevels.GetPlayerLevel();
            uint league;
            if (LeagueNotifier.HasPlayedAnyLeagueGame())
            {
                league = LeagueNotifier.GetCurrentLeague();
            }
            else
            {
                // uint.MaxValue marks a player with no league games; it is cast to ChatChannelKind
                // unchanged.
                league = uint.MaxValue;
            }

            ChatChannelKind leagueKind = (ChatChannelKind)(int)league;
            uint stars = LeagueNotifier.GetCurrentStars();
            LocalRequest request = new LocalRequest(ChatMessage2.GetCurrentKey(), level, false, roles.IsUser, roles.IsAdmin,
                                                    roles.IsModerator, text, flag, leagueKind, (int)stars, false);
            // The channel may have been cleared by a disconnect while the roles request was
            // pending.
            if (currentChannel != null)
            {
                currentChannel.AddChatMessage(request);
            }
        });
    }

    private void SelectChannelOfType(ChatChannelBase.ChatChannelType channelType)
    {
        // First throws if no channel of this type exists; callers should check availability first.
        SelectChannel(ChannelList.First(channel => channel.GetChannelType() == channelType));
    }

    private void SelectFriend(int index)
    {
        string channelId = FriendChannels.GetChannelId(index);
        ChatChannelBase channel = ChannelList.FirstOrDefault(candidate => candidate.GetChannelId() == channelId);
        if (channel != null)
        {
            SelectChannel(channel);
        }
    }

    private bool IsFriendSlotAvailable(int index)
    {
        return FriendChannels.IsSlotUsed(index);
    }

    private bool HandleWhisperCommand(string commandLine)
    {
        string target;
        string text;
        ConsoleCommandRegistry.SplitCommandLine(commandLine, out target, out text);
        // Whispering yourself shows an error and still returns true, so the command counts as
        // handled.
        if (target.ToLower() == ServiceLocator.GetInstance().GetUserName().ToLower())
        {
            ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700098076)));
            return true;
        }

        // Returning false tells the registry that the command was malformed.
        if (string.IsNullOrEmpty(target) || string.IsNullOrEmpty(text))
        {
            return false;
        }

        SendWhisper(target, text);
        return true;
    }

    private void SendWhisper(string target, string text)
    {
        LocalizedTextItem whisper = new LocalizedTextItem(target, text);
        WhisperService.SendChatMessage(whisper);
    }

    private void DisplayMessage(ChatMessage2 message)
    {
        ChatView.ShowMessage(message);
    }

    /// <summary>
    /// On failure the callback still runs, with all roles false, so the echo is never lost.
    /// </summary>
    private void RequestCallerRoles(Action<CallerRoles> callback)
    {
        ServiceRequests.Create<ConsoleCommandRequest>()
                       .SetAnswer(new ServiceAnswer<CallerRoles>(callback, behaviour =>
                       {
                           callback(new CallerRoles(false, false, false));
                           OnRequestFailed(behaviour);
                       }))
                       .Execute();
    }

    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        RemoteLogger.LogErrorWithDefaults(behaviour.errorTitle, behaviour.errorBody, null, null);
        Utility.Console.LogError(behaviour.errorTitle + ResourceStrings.Lookup(-700094770) + behaviour.errorBody);
    }

    private bool IsFromBlockedUser(ChatMessage2 message)
    {
        LevelRecord record = message as LevelRecord;
        return record != null && BlockList.ContainsUser(record.sender.name);
    }

    private static bool IsPlatoon(ChatChannelBase channel)
    {
        return channel.GetChannelType() == ChatChannelBase.ChatChannelType.Platoon;
    }

    private static bool IsPlatoonChannel(ChatChannelBase channel)
    {
        return channel.GetChannelType() == ChatChannelBase.ChatChannelType.Platoon;
    }
}
