using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using System.Collections;
using UnityEngine;

/// <summary>
/// Listens for countdown starts and runs a frame-driven countdown for the local player only; the
/// countdown task is stopped when the framework is destroyed.
/// </summary>
internal sealed class BattleTimerStarter : IDependencyAware, IWaitForFrameworkDestruction
{
    private BattleTask _battleTask;
    private ITaskRoutine _countdownTask;

    [Inject]
    internal EventBus EventBus { private get; set; }

    [Inject]
    internal TargetViewRegistry ResourceLookup { private get; set; }

    [Inject]
    internal TargetRegistry TeamLookup { private get; set; }

    [Inject]
    internal CommandFactory2 TaskFactory { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.AddCountdownListener(OnCountdownStarted);
        _battleTask = TaskFactory.Build<BattleTask>();
    }

    public void OnFrameworkDestroyed()
    {
        EventBus.RemoveCountdownListener(OnCountdownStarted);
        if (_countdownTask != null)
        {
            _countdownTask.Stop();
        }
    }

    public void StartBattle()
    {
        string value = ServiceLocator.GetInstance().GetUserName();
        StringPayload payload = new StringPayload(value);
        _battleTask.Inject(payload);
        _battleTask.Execute();
    }

    private void OnCountdownStarted(int machineId, int duration)
    {
        if (TeamLookup.IsPlayer(TargetType.Player, machineId))
        {
            // Only the latest countdown is tracked; a second start for the player replaces the
            // handle, so only that one is stopped on destruction.
            _countdownTask = TaskRunner.Instance.AllocateNewTask().Start(Countdown(machineId, duration), true);
        }
    }

    private IEnumerator Countdown(int machineId, int duration)
    {
        float elapsed = 0f;
        // Counts scaled frame time, so a duration of 3 ends on the first frame after 3 seconds
        // have passed, not exactly at 3.
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
        EventBus.NotifyCountdownEnded(machineId);
    }
}
