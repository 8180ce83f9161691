using Svelto.Context;
using Svelto.IoC;
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Forwards combat events to listeners, but only for ids that are not the local player.
/// </summary>
sealed class CombatEventHub : IDependencyAware, IWaitForFrameworkDestruction
{
    Action<int, uint, uint> killed;
    Action<int> destroyed;
    Action<int, float, bool> damaged;
    Action<int, uint> scored;
    Action<int, bool> toggled;
    Action<int, uint> levelUp;
    Action<int> respawn;

    /// <summary>
    /// The first five events start with no-op handlers, so raising them needs no null check.
    /// levelUp and respawn start as null and are checked when raised.
    /// </summary>
    public CombatEventHub()
    {
        killed = IgnoreKilled;
        destroyed = IgnoreDestroyed;
        damaged = IgnoreDamaged;
        scored = IgnoreScored;
        toggled = IgnoreToggled;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddKilledListener(Action<int, uint, uint> observer)
    {
        killed += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveKilledListener(Action<int, uint, uint> observer)
    {
        killed -= observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDestroyedListener(Action<int> observer)
    {
        destroyed += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDestroyedListener(Action<int> observer)
    {
        destroyed -= observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDamagedListener(Action<int, float, bool> observer)
    {
        damaged += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDamagedListener(Action<int, float, bool> observer)
    {
        damaged -= observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddScoredListener(Action<int, uint> observer)
    {
        scored += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveScoredListener(Action<int, uint> observer)
    {
        scored -= observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddToggledListener(Action<int, bool> observer)
    {
        toggled += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveToggledListener(Action<int, bool> observer)
    {
        toggled -= observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLevelUpListener(Action<int, uint> observer)
    {
        levelUp += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLevelUpListener(Action<int, uint> observer)
    {
        levelUp -= observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRespawnListener(Action<int> observer)
    {
        respawn += observer;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRespawnListener(Action<int> observer)
    {
        respawn -= observer;
    }

    /// <summary>
    /// Subscriptions made here are undone in OnFrameworkDestroyed; both lists must stay matched.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        Dispatcher.SubscribeEntityRemoved(OnEntityRemoved);
        CombatEvents.AddCountListener(OnCountChanged);
        CombatEvents.AddTargetListener(OnTargetHit);
        OverclockerEvents.LevelChanged += OnLevelChanged;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Dispatcher.UnsubscribeEntityRemoved(OnEntityRemoved);
        CombatEvents.RemoveCountListener(OnCountChanged);
        CombatEvents.RemoveTargetListener(OnTargetHit);
        OverclockerEvents.LevelChanged -= OnLevelChanged;
    }

    [Inject]
    public EntityEventHub Dispatcher { private get; set; }

    [Inject]
    public TargetRegistry Teams { private get; set; }

    [Inject]
    internal OverclockNotifier OverclockerEvents { private get; set; }

    [Inject]
    internal CubeCountTracker CombatEvents { private get; set; }

    public void RaiseToggled(int playerId, bool status)
    {
        toggled(playerId, status);
    }

    void OnTargetHit(int targetId, TargetType targetType, int playerId, float amount)
    {
        if (!Teams.IsPlayer(TargetType.Player, playerId))
            damaged(playerId, amount, Teams.IsPlayer(targetType, targetId));
    }

    void OnCountChanged(int playerId, uint count)
    {
        if (!Teams.IsPlayer(TargetType.Player, playerId))
            killed(playerId, count, count);
    }

    void OnEntityRemoved(int playerId)
    {
        if (!Teams.IsPlayer(TargetType.Player, playerId))
            destroyed(playerId);
    }

    void OnLevelChanged(int playerId, uint level, OverclockerLevelData overclockerLevelData)
    {
        if (!Teams.IsPlayer(TargetType.Player, playerId))
            scored(playerId, level);
    }

    public void RaiseLevelUp(int playerId, uint level)
    {
        if (levelUp != null)
            levelUp(playerId, level);
    }

    public void RaiseRespawn(int playerId)
    {
        if (respawn != null)
            respawn(playerId);
    }

    static void IgnoreKilled(int playerId, uint count, uint total)
    {
    }

    static void IgnoreDestroyed(int playerId)
    {
    }

    static void IgnoreDamaged(int playerId, float amount, bool byPlayer)
    {
    }

    static void IgnoreScored(int playerId, uint value)
    {
    }

    static void IgnoreToggled(int playerId, bool status)
    {
    }
}
