using System;
using System.Collections.Generic;

/// <summary>
/// The battle's event bus: listeners are kept per event and per delegate type, so one event can
/// have listeners of several forms (a player's info, the leaving player's id and name). The
/// add and remove methods stand under the names their callers use. Publish hands a message to the
/// Subscribe listeners of its type (the target-changed and fusion-tower listeners are those of a target's
/// change, which a tower's spawn publishes); RaisePlayerRegistered (a machine spawned and registered) raises the
/// player-registered listeners and publishes the player's info, RaisePlayerRemoved (a player leaving) the player-removed ones with the player's
/// id and name, then the player-disconnected ones (the minimap's, which clear what the removal left); events no caller listens
/// to find no listener.
/// </summary>
internal sealed class EventBus
{
    private const string AbilityUpdated = "AbilityUpdated";
    private const string Change = "Change";
    private const string CountdownEnded = "CountdownEnded";
    private const string CountdownStarted = "CountdownStarted";
    private const string CubeInfo = "CubeInfo";
    private const string EventArgs = "EventArgs";
    private const string Kill = "Kill";
    private const string Listener = "Listener";
    private const string Player = "Player";
    private const string PlayerAdded = "PlayerAdded";
    private const string PlayerDisconnected = "PlayerDisconnected";
    private const string PlayerInfo = "PlayerInfo";
    private const string PlayerReady = "PlayerReady";
    private const string PlayerRegistered = "PlayerRegistered";
    private const string PlayerRemoved = "PlayerRemoved";
    private const string PlayerReset = "PlayerReset";
    private const string PlayerRespawned = "PlayerRespawned";
    private const string PlayerSpawned = "PlayerSpawned";
    private const string PlayerUnregistered = "PlayerUnregistered";
    private const string RespawnReady = "RespawnReady";
    private const string WaitTimeStarted = "WaitTimeStarted";
    private const string WaitTimeStopped = "WaitTimeStopped";

    private readonly Dictionary<string, Delegate> _listeners = new Dictionary<string, Delegate>();

    public void Subscribe<T>(Action<T> listener)
    {
        Add(typeof(T).FullName, listener);
    }

    public void Unsubscribe<T>(Action<T> listener)
    {
        Remove(typeof(T).FullName, listener);
    }

    public void Publish<T>(T message)
    {
        Raise(typeof(T).FullName, message);
    }

    public void Publish<T>(T message, int channel)
    {
        Raise(typeof(T).FullName, message);
    }

    public void NotifyCountdownEnded(int machineId)
    {
        Raise(CountdownEnded, machineId);
    }

    public void RaisePlayerRegistered(PlayerInfo playerInfo)
    {
        Raise(PlayerRegistered, playerInfo);
        Publish(playerInfo);
    }

    public void RaisePlayerRemoved(int playerId, string playerName)
    {
        BaseEventArgs args = new BaseEventArgs(playerId, playerName);
        Raise(PlayerRemoved, args);
        Raise(PlayerDisconnected, args);
    }

    public void RaiseCubeInfo(int rotation, int level)
    {
        Action<int, int> listeners = Find(CubeInfo, typeof(Action<int, int>)) as Action<int, int>;
        if (listeners != null)
        {
            listeners(rotation, level);
        }
    }

    public void RaiseAbilityUpdated(int playerId)
    {
        Raise(AbilityUpdated, playerId);
    }

    public void AddCountdownListener(Action<int, int> listener)
    {
        Add(CountdownStarted, listener);
    }

    public void RemoveCountdownListener(Action<int, int> listener)
    {
        Remove(CountdownStarted, listener);
    }

    public void AddEventArgsListener(Action<BaseEventArgs> listener)
    {
        Add(EventArgs, listener);
    }

    public void RemoveEventArgsListener(Action<BaseEventArgs> listener)
    {
        Remove(EventArgs, listener);
    }

    public void AddKillListener(Action<BaseEventArgs> listener)
    {
        Add(Kill, listener);
    }

    public void RaiseKill(BaseEventArgs args)
    {
        Raise(Kill, args);
    }

    public void AddListener(Action<BaseEventArgs> listener)
    {
        Add(Listener, listener);
    }

    public void RemoveListener(Action<BaseEventArgs> listener)
    {
        Remove(Listener, listener);
    }

    public void AddListener(Action<PlayerInfo> listener)
    {
        Add(Listener, listener);
    }

    public void RemoveListener(Action<PlayerInfo> listener)
    {
        Remove(Listener, listener);
    }

    public void AddListenerToOnChange(Action<PlayerInfo> listener)
    {
        Add(Change, listener);
    }

    public void RemoveListenerFromOnChange(Action<PlayerInfo> listener)
    {
        Remove(Change, listener);
    }

    public void AddPlayerInfoListener(Action<PlayerInfo> listener)
    {
        Add(PlayerInfo, listener);
    }

    public void RemovePlayerInfoListener(Action<PlayerInfo> listener)
    {
        Remove(PlayerInfo, listener);
    }

    public void AddPlayerListener(Action<PlayerInfo> listener)
    {
        Add(PlayerRegistered, listener);
    }

    public void RemovePlayerListener(Action<PlayerInfo> listener)
    {
        Remove(PlayerRegistered, listener);
    }

    public void AddPlayerRegisteredListener(Action<PlayerInfo> listener)
    {
        Add(PlayerRegistered, listener);
    }

    public void RemovePlayerRegisteredListener(Action<PlayerInfo> listener)
    {
        Remove(PlayerRegistered, listener);
    }

    public void AddPlayerRespawnedListener(Action<PlayerInfo> listener)
    {
        Add(PlayerRespawned, listener);
    }

    public void RemovePlayerRespawnedListener(Action<PlayerInfo> listener)
    {
        Remove(PlayerRespawned, listener);
    }

    public void AddTargetChangedListener(Action<TargetChangedEvent> listener)
    {
        Subscribe(listener);
    }

    public void RegisterOnFusionTowerSelected(Action<TargetChangedEvent> listener)
    {
        Subscribe(listener);
    }

    public void UnregisterOnFusionTowerSelected(Action<TargetChangedEvent> listener)
    {
        Unsubscribe(listener);
    }

    public void RegisterOnPlayerRemoved(Action<BaseEventArgs> listener)
    {
        Add(PlayerRemoved, listener);
    }

    public void UnregisterOnPlayerRemoved(Action<BaseEventArgs> listener)
    {
        Remove(PlayerRemoved, listener);
    }

    public void RegisterOnPlayerSpawned(Action<PlayerInfo> listener)
    {
        Add(PlayerSpawned, listener);
    }

    public void RegisterPlayerSpawned(Action<PlayerInfo> listener)
    {
        Add(PlayerSpawned, listener);
    }

    public void UnregisterPlayerSpawned(Action<PlayerInfo> listener)
    {
        Remove(PlayerSpawned, listener);
    }

    public void RegisterWaitTimeStarted(Action<int, int> listener)
    {
        Add(WaitTimeStarted, listener);
    }

    public void UnregisterWaitTimeStarted(Action<int, int> listener)
    {
        Remove(WaitTimeStarted, listener);
    }

    public void RegisterWaitTimeStopped(Action<int> listener)
    {
        Add(WaitTimeStopped, listener);
    }

    public void UnregisterWaitTimeStopped(Action<int> listener)
    {
        Remove(WaitTimeStopped, listener);
    }

    public void SubscribePlayerAdded(Action<PlayerInfo> listener)
    {
        Add(PlayerAdded, listener);
    }

    public void UnsubscribePlayerAdded(Action<PlayerInfo> listener)
    {
        Remove(PlayerAdded, listener);
    }

    public void SubscribePlayerDisconnected(Action<BaseEventArgs> listener)
    {
        Add(PlayerDisconnected, listener);
    }

    public void UnsubscribePlayerDisconnected(Action<BaseEventArgs> listener)
    {
        Remove(PlayerDisconnected, listener);
    }

    public void SubscribePlayerReady(Action<PlayerInfo> listener)
    {
        Add(PlayerReady, listener);
    }

    public void UnsubscribePlayerReady(Action<PlayerInfo> listener)
    {
        Remove(PlayerReady, listener);
    }

    public void SubscribePlayerRegistered(Action<PlayerInfo> listener)
    {
        Add(PlayerRegistered, listener);
    }

    public void UnsubscribePlayerRegistered(Action<PlayerInfo> listener)
    {
        Remove(PlayerRegistered, listener);
    }

    public void SubscribePlayerRemoved(Action<int, int> listener)
    {
        Add(PlayerRemoved, listener);
    }

    public void UnsubscribePlayerRemoved(Action<int, int> listener)
    {
        Remove(PlayerRemoved, listener);
    }

    public void SubscribePlayerRemoved(Action<BaseEventArgs> listener)
    {
        Add(PlayerRemoved, listener);
    }

    public void UnsubscribePlayerRemoved(Action<BaseEventArgs> listener)
    {
        Remove(PlayerRemoved, listener);
    }

    public void SubscribePlayerRemoved(Action<PlayerInfo> listener)
    {
        Add(PlayerRemoved, listener);
    }

    public void UnsubscribePlayerRemoved(Action<PlayerInfo> listener)
    {
        Remove(PlayerRemoved, listener);
    }

    public void SubscribePlayerSpawned(Action<PlayerInfo> listener)
    {
        Add(PlayerSpawned, listener);
    }

    public void SubscribePlayerUnregistered(Action<PlayerInfo> listener)
    {
        Add(PlayerUnregistered, listener);
    }

    public void RegisterOnPlayerRegistered(Action<PlayerInfo> listener)
    {
        Add(PlayerRegistered, listener);
    }

    public void UnregisterOnPlayerRegistered(Action<PlayerInfo> listener)
    {
        Remove(PlayerRegistered, listener);
    }

    public void AddPlayerRemovedListener(Action<BaseEventArgs> listener)
    {
        Add(PlayerRemoved, listener);
    }

    public void RemovePlayerRemovedListener(Action<BaseEventArgs> listener)
    {
        Remove(PlayerRemoved, listener);
    }

    public void AddPlayerResetListener(Action<PlayerInfo> listener)
    {
        Add(PlayerReset, listener);
    }

    public void RemovePlayerResetListener(Action<PlayerInfo> listener)
    {
        Remove(PlayerReset, listener);
    }

    public void AddRespawnReadyListener(Action<int> listener)
    {
        Add(RespawnReady, listener);
    }

    private void Add(string evt, Delegate listener)
    {
        string key = evt + listener.GetType().FullName;
        Delegate current;
        _listeners.TryGetValue(key, out current);
        _listeners[key] = Delegate.Combine(current, listener);
    }

    private void Remove(string evt, Delegate listener)
    {
        string key = evt + listener.GetType().FullName;
        Delegate current;
        if (_listeners.TryGetValue(key, out current))
        {
            _listeners[key] = Delegate.Remove(current, listener);
        }
    }

    private Delegate Find(string evt, Type delegateType)
    {
        Delegate listeners;
        _listeners.TryGetValue(evt + delegateType.FullName, out listeners);
        return listeners;
    }

    private void Raise<T>(string evt, T arg)
    {
        Action<T> listeners = Find(evt, typeof(Action<T>)) as Action<T>;
        if (listeners != null)
        {
            listeners(arg);
        }
    }
}
