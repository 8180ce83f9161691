/*
 * Reports world switches, selections and session time to AnalyticsTracker. Injection adds a
 * selection listener when LevelEvents is present, registers one SwitchWorld enumerator with
 * OnWorldIsSwitching and subscribes OnWorldJustSwitched. Destruction removes only the selection
 * listener. Both switch handlers branch on the static global::WorldSwitcher state: whether a world
 * is active and whether a switch is pending. Each tracked value is also passed to LogText.
 */
using System;
using System.Collections;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class LevelStatsReporter : IDependencyAware, IWaitForFrameworkDestruction
{
    [Inject]
    internal ISelectionSource LevelEvents { get; set; }

    [Inject]
    internal IDispatchWorldSwitching WorldSwitcher { private get; set; }

    [Inject]
    internal GameEndState PlayerSession { private get; set; }

    [Inject]
    internal GameTimeProvider SessionClock { private get; set; }

    private void OnSelectionChanged(uint selectedId)
    {
        if (global::WorldSwitcher.IsWorldActive)
        {
            AnalyticsTracker.TrackIdCount(selectedId);
        }
    }

    void IDependencyAware.OnDependenciesInjected ()
    {
        if (LevelEvents != null)
        {
            LevelEvents.AddSelectionListener(OnSelectionChanged);
        }

        // SwitchWorld() only creates the iterator here. Its body runs when OnWorldIsSwitching
        // enumerates it, so the state checks reflect that moment, not injection time.
        WorldSwitcher.OnWorldIsSwitching.Add(SwitchWorld());
        WorldSwitcher.OnWorldJustSwitched += OnWorldJustSwitched;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed ()
    {
        if (LevelEvents != null)
        {
            LevelEvents.RemoveSelectionListener(OnSelectionChanged);
        }
    }

    private IEnumerator SwitchWorld()
    {
        if (global::WorldSwitcher.IsWorldActive)
        {
            AnalyticsTracker.TrackScreenView();
            LogText(ResourceStrings.Lookup(-700065241));
        }
        else
        {
            AnalyticsTracker.TrackScreenVisit(Application.loadedLevelName);
            LogText(ResourceStrings.Lookup(-700065249) + Application.loadedLevelName);
            if (global::WorldSwitcher.IsPendingSwitch())
            {
                // Minutes spent are tracked only when GetIsNotQuit returns true. The game mode and
                // result name are tracked either way.
                if (PlayerSession.GetIsNotQuit())
                {
                    SessionClock.UpdateTimeSpent();

                    // UpdateTimeSpent runs first. The cast truncates, so 90 seconds since
                    // GetEquipTime gives 1 minute.
                    int minutesElapsed = (int)(DateTime.Now - SessionClock.GetEquipTime()).TotalMinutes;

                    AnalyticsTracker.TrackSpendStep(global::WorldSwitcher.GetGameMode().ToString(), minutesElapsed);
                    LogText(ResourceStrings.Lookup(-700065164) + global::WorldSwitcher.GetGameMode().ToString() +
                            ResourceStrings.Lookup(-700065211) + minutesElapsed);

                    AnalyticsTracker.TrackLabel(global::WorldSwitcher.GetGameMode().ToString());
                }

                AnalyticsTracker.TrackPairEvent(global::WorldSwitcher.GetGameMode().ToString(), PlayerSession.GetResultName());
                LogText(ResourceStrings.Lookup(-700064840) + global::WorldSwitcher.GetGameMode().ToString() +
                        ResourceStrings.Lookup(-700112257) + PlayerSession.GetResultName());
            }
            else
            {
                // With no pending switch, the label is tracked before the time, the reverse of the
                // pending branch, and no result is reported.
                AnalyticsTracker.TrackLabel(global::WorldSwitcher.GetGameMode().ToString());

                SessionClock.UpdateTimeSpent();

                int minutesElapsedAlt = (int)(DateTime.Now - SessionClock.GetEquipTime()).TotalMinutes;

                AnalyticsTracker.TrackSpendStep(global::WorldSwitcher.GetGameMode().ToString(), minutesElapsedAlt);

                LogText(ResourceStrings.Lookup(-700065164) + global::WorldSwitcher.GetGameMode().ToString() +
                        ResourceStrings.Lookup(-700065211) + minutesElapsedAlt);
            }
        }

        // The body finishes on its first step, and the iterator never waits.
        yield break;
    }

    private void OnWorldJustSwitched(bool needReload)
    {
        if (needReload)
        {
            AnalyticsTracker.TrackFirstSessionOnce();
            LogText(ResourceStrings.Lookup(-700064896));
        }
        else
        {
            AnalyticsTracker.TrackScreenName(Application.loadedLevelName);
            LogText(ResourceStrings.Lookup(-700064794) + Application.loadedLevelName);

            if (global::WorldSwitcher.IsPendingSwitch())
            {
                // One event is tracked per movement category, each tagged with the same current
                // order.
                uint currentOrder = MachineRegistry.GetCurrentOrder();
                FasterList<MovementCategory> categories = MachineRegistry.GetMovementCategories(ServiceLocator.GetInstance().GetUserName());
                for (int i = 0; i < categories.Count; i++)
                {
                    MovementCategory category = categories[i];
                    AnalyticsTracker.TrackIdLabel(currentOrder, category.ToString());
                    LogText(ResourceStrings.Lookup(-700064806) + currentOrder + ResourceStrings.Lookup(-700065004) + category.ToString());
                }
            }
        }
    }

    private void LogText(string text)
    {
    }
}
