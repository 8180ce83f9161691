using System;

internal sealed class ChatPresenter : Svelto.Context.IWaitForFrameworkDestruction
{
    private Action pendingActions;

    private HUDChatWidget chatWidget;

    private ChatPresenterBase chatState;

    private ChatHistory notifier;

    /// <summary>
    /// The widget is dropped when the framework is destroyed. Later queued calls accumulate until a
    /// new widget is attached.
    /// </summary>
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.DetachWidget();
    }

    [Svelto.IoC.Inject]
    internal ChatPresenterBase ChatState
    {
        private get
        {
            return this.chatState;
        }
        set
        {
            this.chatState = value;
        }
    }

    [Svelto.IoC.Inject]
    internal ChatHistory Notifier
    {
        private get
        {
            return this.notifier;
        }
        set
        {
            this.notifier = value;
        }
    }

    public bool HasChatState()
    {
        return this.ChatState.IsLoaded();
    }

    public ChatType GetChatType()
    {
        return this.ChatState.DefaultChatType();
    }

    /// <summary>
    /// Actions queued while no widget was attached are replayed here, in call order, and then
    /// dropped. Each queued action captured its arguments at the time of the original call.
    /// </summary>
    internal void AttachWidget(HUDChatWidget widget)
    {
        this.chatWidget = widget;
        if (this.pendingActions != null)
        {
            this.pendingActions();
        }
        this.pendingActions = null;
    }

    internal void DetachWidget()
    {
        this.chatWidget = null;
    }

    internal void ShowMessages(ChatMessage2[] messages)
    {
        if (this.chatWidget != null)
        {
            this.chatWidget.SetMessages(messages, this.ChatState.CanChat());
            return;
        }
        // CanChat is evaluated at replay time, not at the time of this call.
        this.pendingActions = (Action)Delegate.Combine(this.pendingActions, new Action(delegate()
        {
            this.chatWidget.SetMessages(messages, this.ChatState.CanChat());
        }));
    }

    internal void ShowMessage(ChatMessage2 message)
    {
        if (this.chatWidget != null)
        {
            this.AddWidgetMessage(message, this.ChatState.CanChat());
            return;
        }
        this.pendingActions = (Action)Delegate.Combine(this.pendingActions, new Action(delegate()
        {
            this.AddWidgetMessage(message, this.ChatState.CanChat());
        }));
    }

    private void AddWidgetMessage(ChatMessage2 message, bool canChat)
    {
        this.chatWidget.AddMessage(message, canChat);
        if (message.CanStop())
        {
            this.Notifier.AddLine(this.IsNotifiable(message));
        }
    }

    internal void ShowChannelFlash(ChatChannelBase.ChatChannelType channel, ChatMessage2 message, int channelIndex)
    {
        if (this.chatWidget != null)
        {
            this.FlashChannel(channel, message, channelIndex);
            return;
        }
        this.pendingActions = (Action)Delegate.Combine(this.pendingActions, new Action(delegate()
        {
            this.FlashChannel(channel, message, channelIndex);
        }));
    }

    /// <summary>
    /// The notifier is updated for every channel type, even when no flash matches.
    /// </summary>
    private void FlashChannel(ChatChannelBase.ChatChannelType channel, ChatMessage2 message, int channelIndex)
    {
        ChatChannelBase.ChatChannelType channelType = channel;
        switch (channelType)
        {
        case ChatChannelBase.ChatChannelType.Mothership:
        case ChatChannelBase.ChatChannelType.Simulation:
        case ChatChannelBase.ChatChannelType.SinglePlayer:
            this.chatWidget.StartFlash(HUDChatWidget.ToggleType.Global);
            break;
        case ChatChannelBase.ChatChannelType.Platoon:
            this.chatWidget.StartFlash(HUDChatWidget.ToggleType.Platoon);
            break;
        case ChatChannelBase.ChatChannelType.Friend:
            // Only friend indices 0 to 2 flash. Any other index flashes nothing.
            switch (channelIndex)
            {
            case 0:
                this.chatWidget.StartFlash(HUDChatWidget.ToggleType.Friend1);
                break;
            case 1:
                this.chatWidget.StartFlash(HUDChatWidget.ToggleType.Friend2);
                break;
            case 2:
                this.chatWidget.StartFlash(HUDChatWidget.ToggleType.Friend3);
                break;
            }
            break;
        }
        if (message.CanStop())
        {
            this.Notifier.AddLine(this.IsNotifiable(message));
        }
    }

    /// <summary>
    /// Messages that are not LevelRecord always count as notifiable.
    /// </summary>
    private bool IsNotifiable(ChatMessage2 message)
    {
        LevelRecord record = message as LevelRecord;
        if (record == null)
        {
            return true;
        }
        return !record.sender.acik;
    }

    internal void SendChatMessage(string text)
    {
        this.ChatState.ProcessInput(text);
    }

    /// <summary>
    /// A null result shows nothing. It does not clear the widget.
    /// </summary>
    internal void RefreshMessages()
    {
        ChatMessage2[] messages = this.ChatState.GetChannelMessages(null);
        if (messages != null)
        {
            this.ShowMessages(messages);
        }
    }

    internal void SetChannelName(string channelName)
    {
        this.ChatState.ShowMessage(channelName);
    }

    internal void SetToggles(bool toggleState, bool[] toggleFlags)
    {
        if (this.chatWidget != null)
        {
            this.ApplyToggles(toggleState, toggleFlags);
            return;
        }
        this.pendingActions = (Action)Delegate.Combine(this.pendingActions, new Action(delegate()
        {
            this.ApplyToggles(toggleState, toggleFlags);
        }));
    }

    /// <summary>
    /// toggleFlags must have at least three entries.
    /// </summary>
    private void ApplyToggles(bool toggleState, bool[] toggleFlags)
    {
        this.chatWidget.SetEnabledToggles(toggleState, toggleFlags[0], toggleFlags[1], toggleFlags[2]);
        this.chatWidget.UpdateChatModeString();
        this.chatWidget.UpdateFriendLabels();
    }

    internal void SetChatMode(ChatType chatType)
    {
        this.ChatState.SendByChatType(chatType);
    }

    internal bool CanUseChatMode(ChatType chatType)
    {
        return this.ChatState.IsChatTypeAvailable(chatType);
    }

    /// <summary>
    /// This call and the other direct widget calls below are not queued. They need a widget to be
    /// attached.
    /// </summary>
    internal void ToggleChat()
    {
        this.chatWidget.ChatToggle();
    }

    internal void SetInputEnabled(bool enabled)
    {
        if (this.chatWidget != null)
        {
            this.chatWidget.SetChatEnabled(enabled);
            return;
        }
        this.pendingActions = (Action)Delegate.Combine(this.pendingActions, new Action(delegate()
        {
            this.chatWidget.SetChatEnabled(enabled);
        }));
    }

    internal ChatRoomType GetCurrentChannel()
    {
        return this.ChatState.GetChannelKind();
    }

    internal int GetUnreadCount()
    {
        return this.ChatState.GetChannelCount();
    }

    internal int GetUnreadCount(ChatChannelBase.ChatChannelType channelType)
    {
        return this.ChatState.CountChannelsOfType(channelType);
    }

    internal void StartPrivateMessage(string recipient)
    {
        this.chatWidget.StartSendPrivateMessage(recipient);
    }

    internal bool CanSendMessages()
    {
        return this.ChatState.HasPendingLoad();
    }

    internal bool IsInputOpen()
    {
        return this.ChatState.IsReadyToChat();
    }

    internal void ClearNotifications()
    {
        this.Notifier.ClearUnread();
    }

    internal void SelectNextChannel()
    {
        this.chatWidget.SelectNextChannel(true);
    }

    internal void SetWidgetToggle(ChatType chatType)
    {
        this.chatWidget.SetWidgetToggle(chatType);
    }
}
