using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Context;
using UnityEngine;
using Fabric;
using Svelto.Factories;
using Svelto.Tasks;

/// <summary>
/// Shows and hides a tooltip for a target after a delay and plays its sound.
/// </summary>
class TooltipController : IDependencyAware, IBoolEventSource, IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    Action<int, bool> stateChanged;

    [MethodImpl(MethodImplOptions.Synchronized)]
    void SubscribeState(Action<int, bool> value)
    {
        stateChanged += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void UnsubscribeState(Action<int, bool> value)
    {
        stateChanged -= value;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        Dispatcher.SubscribeOwnerChanged(new Action<int, int>(OnOwnerChanged));
        Events.AddPlayerListener(new Action<PlayerInfo>(OnPlayerRemoved));
        Dispatcher.SubscribeAllCleared(new Action(OnAllCleared));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Unsubscribing with new delegates works because delegate removal compares target and
        // method.
        Dispatcher.UnsubscribeOwnerChanged(new Action<int, int>(OnOwnerChanged));
        Events.RemovePlayerListener(new Action<PlayerInfo>(OnPlayerRemoved));
        Dispatcher.UnsubscribeAllCleared(new Action(OnAllCleared));
    }

    [Svelto.IoC.Inject]
    internal EntityEventHub Dispatcher
    {
        private get { return dispatcher; }
        set { dispatcher = value; }
    }

    EntityEventHub dispatcher;

    [Svelto.IoC.Inject]
    internal EventBus Events
    {
        private get { return events; }
        set { events = value; }
    }

    EventBus events;

    [Svelto.IoC.Inject]
    internal TargetRegistry2 Inventory
    {
        private get { return inventory; }
        set { inventory = value; }
    }

    TargetRegistry2 inventory;

    [Svelto.IoC.Inject]
    internal TargetRegistry Teams
    {
        private get { return teams; }
        set { teams = value; }
    }

    TargetRegistry teams;

    [Svelto.IoC.Inject]
    internal IGameObjectFactory Factory
    {
        get { return gameObjectFactory; }
        set { gameObjectFactory = value; }
    }

    IGameObjectFactory gameObjectFactory;

    [Svelto.IoC.Inject]
    internal KeyedRegistry PoolLoader
    {
        private get { return poolLoader; }
        set { poolLoader = value; }
    }

    KeyedRegistry poolLoader;

    public virtual void OnFrameworkInitialized()
    {
        // The tooltip is built once at start-up and kept hidden.
        GameObject tooltip = Factory.Build(ResourceStrings.Lookup(-700156431));
        tooltip.SetActive(false);
    }

    void OnPlayerRemoved(PlayerInfo player)
    {
        if (Teams.IsPlayer(TargetType.Player, player.playerId))
        {
            RaiseStateChanged(player.playerId, false);
        }
    }

    void OnAllCleared()
    {
        // After everything clears, the tooltip returns to the local player after 3 seconds.
        TaskRunner.Instance.Run(ShowAfterDelay(3f, Teams.GetPlayerId()), true);
    }

    public void AddStateListener(Action<int, bool> observer)
    {
        stateChanged += observer;
    }

    public void RemoveStateListener(Action<int, bool> observer)
    {
        stateChanged -= observer;
    }

    void OnOwnerChanged(int id, int targetId)
    {
        if (Teams.IsPlayer(TargetType.Player, id))
        {
            TaskRunner.Instance.Run(ShowAfterDelay(3f, targetId), true);
        }
    }

    /// <summary>
    /// Counts down using frame time, so the delay follows frame timing. A target that is gone by
    /// then falls back to the local player.
    /// </summary>
    IEnumerator ShowAfterDelay(float timeDifference, int targetId)
    {
        while ((timeDifference -= Time.deltaTime) > 0) yield return null;

        if (PoolLoader.Contains(targetId) == false)
            targetId = Teams.GetPlayerId();

        RaiseStateChanged(targetId, true);
    }

    bool AnyTeammateActive()
    {
        var targets = Inventory.GetTargets(TargetType.Player);

        for (int i = 0; i < targets.Count; i++)
            if (Teams.IsSameGroupAsPlayer(TargetType.Player, targets[i]))
                return true;

        return false;
    }

    void RaiseStateChanged(int playerId, bool value)
    {
        // With no listeners, no sound plays either.
        if (stateChanged != null)
        {
            stateChanged(playerId, value);
            PlayTooltipSound(value);
        }
    }

    void PlayTooltipSound(bool playEvent)
    {
        if (playEvent)
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipAppear), EventAction.PlaySound);
        else
            EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.ToolTipDisappear), EventAction.PlaySound);
    }
}
sealed class TeamScoreBoard
{
    readonly Dictionary<int, Dictionary<uint, int>> scoresByTeam = new Dictionary<int, Dictionary<uint, int>>();

    public void AddTeam(int teamId)
    {
        scoresByTeam.Add(teamId, new Dictionary<uint, int>());
    }

    public void RemoveTeam(int teamId)
    {
        scoresByTeam.Remove(teamId);
    }

    public bool HasTeam(int teamId)
    {
        return scoresByTeam.ContainsKey(teamId);
    }

    /// <summary>
    /// Adds to an existing score or creates it. The team must already be added, or the lookup
    /// throws.
    /// </summary>
    public void AddScore(int teamId, uint pair, int value)
    {
        if (scoresByTeam[teamId].ContainsKey(pair) == false)
            scoresByTeam[teamId].Add(pair, value);
        else
            scoresByTeam[teamId][pair] += value;
    }

    public Dictionary<uint, int> GetScores(int teamId)
    {
        return scoresByTeam[teamId];
    }
}
