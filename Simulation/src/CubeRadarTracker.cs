/*
 * Tracks which enemy radars lie within range of the longest-range radar receiver and feeds alert
 * levels to the minimap engine. Radar events fill radarList. A coroutine started on
 * machine-created events checks, every 30 frames, whether each listed radar is within horizontal
 * range of maxRadarReceiver. Radars in range are kept in validRadarList. Entering or leaving that
 * set adds or removes one alert level for every player the radar reports. Framework destruction
 * removes the listeners and sets shouldStop, which ends the coroutine loop.
 */
using System.Collections;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal sealed class CubeRadarTracker : IDependencyAware, IWaitForFrameworkDestruction
{
    #region VariableDefinition

    /// <summary>
    /// Receiver with the greatest range. It is null when no receiver with a positive range is
    /// registered, and then the coroutine skips its checks.
    /// </summary>
    private CubeRadarReceiver maxRadarReceiver;
    private readonly List<CubeRadarReceiver> radarReceiverList = new List<CubeRadarReceiver>();
    /// <summary>
    /// Radars currently counted as in range. Each one has added one alert level per player in its
    /// range list, and that must be withdrawn when it leaves.
    /// </summary>
    private readonly HashSet<CubeEnemyRadar> validRadarList = new HashSet<CubeEnemyRadar>();
    private readonly List<CubeEnemyRadar> radarList = new List<CubeEnemyRadar>();
    private ITaskRoutine taskRoutine;
    private bool shouldStop;

    #endregion

    #region InjectionCheck

    [Inject]
    internal TargetRegistry TargetRelations
    {
        private get;
        set;
    }

    [Inject]
    internal TargetHierarchyMap PlayerIdResolver
    {
        private get;
        set;
    }

    [Inject]
    internal CubeEnemyRadarNotifier RadarEvents
    {
        private get;
        set;
    }

    [Inject]
    internal MachineBuilder3 MachineEvents
    {
        private get;
        set;
    }

    [Inject]
    internal MinimapEngine EnemyCountTracker
    {
        private get;
        set;
    }

    #endregion

    void IDependencyAware.OnDependenciesInjected()
    {
        MachineEvents.AddMachineCreatedListener(OnMachineCreated);

        RadarEvents.AddEnemyAddedListener(OnAddRadar);
        RadarEvents.AddEnemyStateListener(OnRemoveRadar);
        RadarEvents.AddEnemyRemovedListener(OnPlayerEnteredRadar);
        RadarEvents.AddEnemyUpdatedListener(OnPlayerLeftRadar);
        shouldStop = false;
    }

    public void OnFrameworkDestroyed()
    {
        RadarEvents.RemoveEnemyAddedListener(OnAddRadar);
        RadarEvents.RemoveEnemyStateListener(OnRemoveRadar);
        RadarEvents.RemoveEnemyRemovedListener(OnPlayerEnteredRadar);
        RadarEvents.RemoveEnemyUpdatedListener(OnPlayerLeftRadar);

        MachineEvents.RemoveMachineCreatedListener(OnMachineCreated);

        shouldStop = true;
    }

    /// <summary>
    /// Only radars already in validRadarList change alert levels, so players seen by out-of-range
    /// radars are not counted. The local player is never counted.
    /// </summary>
    private void OnPlayerLeftRadar(int playerId, CubeEnemyRadar radar)
    {
        if (!TargetRelations.IsPlayer(TargetType.Player, playerId) && validRadarList.Contains(radar))
        {
            EnemyCountTracker.AddAlertLevel(playerId, -1);
        }
    }

    private void OnPlayerEnteredRadar(int playerId, CubeEnemyRadar radar)
    {
        if (!TargetRelations.IsPlayer(TargetType.Player, playerId) && validRadarList.Contains(radar))
        {
            EnemyCountTracker.AddAlertLevel(playerId, 1);
        }
    }

    private void OnMachineCreated(GameObject machine, MachineInfo machineInfo, bool state)
    {
        TaskRunner.Instance.Run(CheckRadarRange(), true);
    }

    private IEnumerator CheckRadarRange()
    {
        int frameCounter = 0;
        while (!shouldStop)
        {
            // The counter wraps before the test, so the check runs on frames 0, 30, 60 and so on.
            // After 29 increments it reaches 30, wraps to 0 and checks again.
            if ((frameCounter = frameCounter % 30) == 0)
            {
                if (maxRadarReceiver != null)
                {
                    for (int index = 0; index < radarList.Count; index++)
                    {
                        var enemy = radarList[index];
                        var enemyPosition = enemy.vertTrans.position;
                        // The enemy's height is replaced by the receiver's, so only horizontal
                        // distance counts. With range 10, offsets of 6 and 8 give a squared
                        // distance of 100, which is not below 100, so that radar is out of range.
                        enemyPosition.y = maxRadarReceiver.transform.position.y;

                        var sqrDistance = (maxRadarReceiver.transform.position - enemyPosition).sqrMagnitude;
                        var range = maxRadarReceiver.GetRange();
                        var isInRange = sqrDistance < range * range;

                        UpdateRemoteRadar(isInRange, enemy);
                    }
                }
            }

            ++frameCounter;
            yield return null;
        }
    }

    public void RegisterReceiver(CubeRadarReceiver receiver)
    {
        radarReceiverList.Add(receiver);

        // The current maximum is replaced only by a strictly greater range, so among equal ranges
        // the earlier receiver stays.
        if (maxRadarReceiver == null || receiver.GetRange() > maxRadarReceiver.GetRange())
        {
            maxRadarReceiver = receiver;
        }
    }

    public void UnregisterReceiver(CubeRadarReceiver receiver)
    {
        radarReceiverList.Remove(receiver);

        if (receiver == maxRadarReceiver)
        {
            // Losing the max receiver withdraws every in-range radar's contribution and empties
            // the set before a new maximum is chosen. The next coroutine pass re-adds radars
            // within the new range.
            maxRadarReceiver = null;

            foreach (var radar in validRadarList)
            {
                UpdateRadarRemotePlayers(radar, false);
            }

            validRadarList.Clear();
            UpdateMaxReceiver();
        }
    }

    private void OnAddRadar(int playerId, CubeEnemyRadar radar)
    {
        int targetId = PlayerIdResolver.GetValue(TargetType.Player, playerId);
        // A radar is listed only when the mapped target is not the local player and is in the
        // player's group.
        if (!TargetRelations.IsPlayer(TargetType.Player, targetId) && TargetRelations.IsSameGroupAsPlayer(TargetType.Player, targetId))
        {
            radarList.Add(radar);
        }
    }

    private void OnRemoveRadar(int playerId, bool remove, CubeEnemyRadar radar)
    {
        int targetId = PlayerIdResolver.GetValue(TargetType.Player, playerId);
        if (!TargetRelations.IsPlayer(TargetType.Player, targetId) && remove)
        {
            radarList.Remove(radar);
            validRadarList.Remove(radar);
        }
    }

    private void UpdateMaxReceiver()
    {
        // Starting at 0 means a receiver with range 0 or less is never chosen. With no such
        // receiver, maxRadarReceiver stays null.
        var maxRange = 0f;
        for (int i = 0; i < radarReceiverList.Count; i++)
        {
            var currentRange = radarReceiverList[i].GetRange();
            if (currentRange > maxRange)
            {
                maxRange = currentRange;
                maxRadarReceiver = radarReceiverList[i];
            }
        }
    }

    private void UpdateRemoteRadar(bool state, CubeEnemyRadar radar)
    {
        // Checking membership first makes repeated calls with the same state harmless, so alert
        // levels change only when a radar moves into or out of the set.
        if (state && !validRadarList.Contains(radar))
        {
            UpdateRadarRemotePlayers(radar, true);
            validRadarList.Add(radar);
        }
        else if (!state && validRadarList.Contains(radar))
        {
            UpdateRadarRemotePlayers(radar, false);
            validRadarList.Remove(radar);
        }
    }

    private void UpdateRadarRemotePlayers(CubeEnemyRadar entityView, bool state)
    {
        HashSet<int> playersInRangeList = entityView.GetPlayersInRangeList();
        foreach (var enemyId in playersInRangeList)
        {
            if (state)
            {
                EnemyCountTracker.AddAlertLevel(enemyId, 1);
            }
            else
            {
                EnemyCountTracker.AddAlertLevel(enemyId, -1);
            }
        }
    }

    /// <summary>
    /// Returns the live list itself, so callers see later additions and removals.
    /// </summary>
    public List<CubeEnemyRadar> GetEnemies()
    {
        return radarList;
    }
}
