/*
 * Drives the HUD wait-time countdown for the local player, subscribing to event-bus wait-time and
 * spawn events after injection and unsubscribing on framework destruction. A wait-time start for
 * the player runs a reusable task that counts down per frame. Each time the shown second changes,
 * the task updates a minutes:seconds label and plays a sound, and every frame it fills a sprite by
 * the remaining fraction. A stop event halts the task and resets the label and sprite; spawning
 * hides the view.
 */
using System.Collections;
using UnityEngine;
using Simulation;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;

sealed class HudWaitTimeController : IDependencyAware, IWaitForFrameworkDestruction
{
    ITaskRoutine _countdownTask;

    void IDependencyAware.OnDependenciesInjected()
    {
        EventBus.RegisterWaitTimeStarted(OnWaitTimeStarted);
        EventBus.RegisterPlayerSpawned(OnPlayerSpawned);
        EventBus.RegisterWaitTimeStopped(OnWaitTimeStopped);
        _countdownTask = TaskRunner.Instance.AllocateNewTask();
    }

    [Inject] internal EventBus EventBus { private get; set; }
    [Inject] internal TargetRegistry TargetValidator { private get; set; }

    internal HUDWaitTimeView WaitTimeView { get; set; }

    public void OnFrameworkDestroyed()
    {
        EventBus.UnregisterWaitTimeStarted(OnWaitTimeStarted);
        EventBus.UnregisterPlayerSpawned(OnPlayerSpawned);
        EventBus.UnregisterWaitTimeStopped(OnWaitTimeStopped);
        if (_countdownTask != null)
        {
            _countdownTask.Stop();
        }
    }

    void OnPlayerSpawned(PlayerInfo playerInfo)
    {
        if (TargetValidator.IsPlayer(TargetType.Player, playerInfo.playerId))
        {
            WaitTimeView.gameObject.SetActive(false);
        }
    }

    void OnWaitTimeStarted(int playerId, int seconds)
    {
        if (TargetValidator.IsPlayer(TargetType.Player, playerId))
        {
            _countdownTask.Start(CountdownRoutine(seconds), true);
        }
    }

    IEnumerator CountdownRoutine(int startSeconds)
    {
        WaitTimeView.gameObject.SetActive(true);

        float remainingTime = startSeconds;
        // Starting one above startSeconds makes the first frame always differ, so the label and
        // sound appear at once.
        int lastShownSecond = startSeconds + 1;

        while (remainingTime > 0f)
        {
            remainingTime -= Time.deltaTime;
            // Rounds up to the second being counted: 75.3 seconds left gives 76, which the format
            // below shows as 1 and 16 via /60 and %60.
            int currentSecond = (int)remainingTime + 1;

            if (currentSecond != lastShownSecond)
            {
                string label = string.Format(ResourceStrings.Lookup(-700158320), currentSecond / 60, currentSecond % 60);
                WaitTimeView.UpdateLabel(label);
                WaitTimeView.PlaySound();
                lastShownSecond = currentSecond;
            }

            // The fraction falls from near 1 toward 0. With startSeconds of 0 the loop never runs,
            // so this division is skipped.
            WaitTimeView.UpdateSprite(remainingTime / startSeconds);

            yield return null;
        }

        WaitTimeView.UpdateLabel(ResourceStrings.Lookup(-700158323));
        WaitTimeView.UpdateSprite(0f);
    }

    void OnWaitTimeStopped(int playerId)
    {
        if (_countdownTask != null)
        {
            _countdownTask.Stop();
            WaitTimeView.UpdateLabel(ResourceStrings.Lookup(-700158323));
            WaitTimeView.AnimateSprite(0f);
        }
    }
}
