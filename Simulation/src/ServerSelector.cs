/*
 * A chat presenter that keeps one Mothership-type channel for the current server and allows
 * neither typing nor team chat. SelectServer creates the channel if none exists, naming it after
 * the server or, when given null, after ChatNetwork.GetVersion(). It then selects the channel and
 * shows a localized message. When the server changes, ChatNetwork listeners load that server's
 * notification dictionary, remove the channel and build a new one under the new name.
 * RegisterHandlers and UnregisterHandlers attach and detach the same three listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ServerSelector : ChatPresenterBase, IDependencyAware
{
    ChatChannelBase _serverChannel;
    string _serverName;

    void IDependencyAware.OnDependenciesInjected()
    {
        SetupChat();
    }

    internal override bool CanChat()
    {
        return false;
    }

    protected override void OnReady()
    {
        SelectServer(null);
    }

    protected override void ResetChannel()
    {
        RemoveServerChannel(false);
    }

    protected override void SendGlobal()
    {
        if (_serverChannel != null && currentChannel != _serverChannel)
            SelectChannel(_serverChannel);
    }

    protected override bool IsGlobalEnabled()
    {
        return true;
    }

    protected override bool IsTeamEnabled()
    {
        return false;
    }

    /// <summary>
    /// Removes the server channel with notification before running the base behaviour, whereas
    /// ResetChannel removes it without notifying.
    /// </summary>
    protected override void __n856631e17921defc639dd5e0()
    {
        RemoveServerChannel(true);
        base.__n856631e17921defc639dd5e0();
    }

    protected override void OnDeactivate()
    {
        // SelectServer(null) here reselects the existing channel if one is still listed. It only
        // builds a new one, named after the version, when the channel is gone.
        SelectServer(null);
        base.OnDeactivate();
    }

    internal void SelectServer(string serverName)
    {
        // Only the first Mothership-type channel counts. When one exists, the stored
        // _serverChannel is selected as it is, and the serverName argument is ignored.
        ChatChannelBase existingChannel = ChannelList.FirstOrDefault(IsMothershipChannel);

        if (existingChannel == null)
        {
            _serverName = serverName ?? ChatNetwork.GetVersion();
            ChatChannelBase channel = ChannelList.AddLocalEntity(_serverName);
            channel.AddChild(this);
            _serverChannel = channel;
        }

        SelectChannel(_serverChannel);
        ShowMessage(StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700069499)));
    }

    protected override void SendTeam()
    {
        throw new Exception(ResourceStrings.Lookup(-700069404));
    }

    protected override bool IsSimulationTeamed()
    {
        return false;
    }

    void OnServerChanged(string serverName)
    {
        // Nothing happens until a channel exists or when the name is unchanged, so repeated
        // notifications for the same server do not rebuild the channel.
        if (_serverChannel != null && serverName != _serverName)
        {
            _serverName = serverName;
            // The old channel must be removed first; otherwise SelectServer would find it and keep
            // it instead of creating one under the new name.
            RemoveServerChannel(true);
            SelectServer(serverName);
        }
    }

    void OnServerJoined(Dictionary<string, string> data, string serverName)
    {
        Notifications.LoadDictionary(serverName);
        OnServerChanged(serverName);
    }

    void OnServerSwitched(string serverName)
    {
        Notifications.LoadDictionary(serverName);
        OnServerChanged(serverName);
    }

    void RemoveServerChannel(bool notify)
    {
        ChatChannelBase channel = ChannelList.FirstOrDefault(IsMothershipChannel);

        if (channel != null)
            ChannelList.Remove(channel, notify);
    }

    protected override void RegisterHandlers()
    {
        ChatNetwork.AddLoadedListener(OnServerJoined);
        ChatNetwork.AddVersionListener(OnServerSwitched);
        ChatNetwork.AddEnabledListener(OnChatAvailabilityChanged);
    }

    protected override void UnregisterHandlers()
    {
        ChatNetwork.RemoveLoadedListener(OnServerJoined);
        ChatNetwork.RemoveVersionListener(OnServerSwitched);
        ChatNetwork.RemoveEnabledListener(OnChatAvailabilityChanged);
    }

    void OnChatAvailabilityChanged(bool isAvailable)
    {
        // Input is enabled only while the chat is active and the network reports it is available.
        ChatView.SetInputEnabled(isChatActive && isAvailable);
    }

    static bool IsMothershipChannel(ChatChannelBase channel)
    {
        return channel.GetChannelType() == ChatChannelBase.ChatChannelType.Mothership;
    }
}
