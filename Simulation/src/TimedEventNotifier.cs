using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Tasks.ExtraLean;
using UnityEngine;

/// <summary>
/// Raises a state-on event for a target, waits 3 seconds, requests a respawn, then raises
/// state-off.
/// </summary>
internal sealed class TimedEventNotifier : IDependencyAware, IBoolEventSource, Svelto.Context.IWaitForFrameworkDestruction
{
    private System.Action<int, bool> stateChanged;
    private CommandFactory2 factory;
    private EntityEventHub scheduler;
    private TargetRegistry targetQuery;

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void AddStateChangedHandler(System.Action<int, bool> handler)
    {
        stateChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void RemoveStateChangedHandler(System.Action<int, bool> handler)
    {
        stateChanged -= handler;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        Scheduler.SubscribeOwnerChanged(new System.Action<int, int>(OnOwnerChanged));
        Scheduler.SubscribeAllCleared(new System.Action(OnAllCleared));
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Delegate removal matches by target and method, so these newly built delegates remove the
        // ones subscribed earlier.
        Scheduler.UnsubscribeOwnerChanged(new System.Action<int, int>(OnOwnerChanged));
        Scheduler.UnsubscribeAllCleared(new System.Action(OnAllCleared));
    }

    [Inject]
    internal CommandFactory2 Factory
    {
        private get
        {
            return factory;
        }
        set
        {
            factory = value;
        }
    }

    [Inject]
    internal EntityEventHub Scheduler
    {
        private get
        {
            return scheduler;
        }
        set
        {
            scheduler = value;
        }
    }

    [Inject]
    internal TargetRegistry TargetQuery
    {
        private get
        {
            return targetQuery;
        }
        set
        {
            targetQuery = value;
        }
    }

    private void OnAllCleared()
    {
        // When everything is cleared, the countdown runs for the local player.
        TaskRunner.Instance.Run(TimerRoutine(3f, TargetQuery.GetPlayerId()), true);
    }

    public void AddStateListener(System.Action<int, bool> listener)
    {
        this.AddStateChangedHandler(listener);
    }

    public void RemoveStateListener(System.Action<int, bool> listener)
    {
        this.RemoveStateChangedHandler(listener);
    }

    private void OnOwnerChanged(int ownerId, int targetId)
    {
        // Starts the countdown only when the new owner is a player.
        if (TargetQuery.IsPlayer(TargetType.Player, ownerId))
        {
            TaskRunner.Instance.Run(TimerRoutine(3f, targetId), true);
        }
    }

    private IEnumerator TimerRoutine(float duration, int targetId)
    {
        // No no-op default is set here, so this throws if no state listener is registered.
        stateChanged(targetId, true);
        // Counts down by frame time; the respawn is requested on the first frame after 3 seconds
        // have passed.
        while ((duration -= Time.deltaTime) > 0f)
        {
            yield return null;
        }
        RequestRespawnCommand command = Factory.Build<RequestRespawnCommand>();
        command.Execute();
        stateChanged(targetId, false);
    }
}
