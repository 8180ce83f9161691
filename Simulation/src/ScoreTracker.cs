/*
 * Finds the player's rank among recorded service ids and reports level, tier and progress to
 * analytics. Initialization resets the two frame counters and the id-to-frame map, then sends one
 * request whose answer sets the counters. It also registers a coroutine with the world switcher,
 * which sorts the ids, finds the player's id and reports only when the counters allow it.
 */
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class ScoreTracker : Svelto.Context.IWaitForFrameworkInitialization
{
    private int _currentServerFrameNumber = 0;
    private int _lastConfirmedServerFrameNumber = 0;

    /// <summary>
    /// Filled by SetLevelWeight, where a repeated id overwrites its earlier frame; the map exists
    /// only after OnFrameworkInitialized.
    /// </summary>
    private Dictionary<int, uint> _startedMovingServices;

    void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _currentServerFrameNumber = 0;
        _lastConfirmedServerFrameNumber = 0;
        _startedMovingServices = new Dictionary<int, uint>();

        SendPingToServer();
        // The map is created first because this coroutine reads it.
        WorldSwitchNotifier.OnWorldIsSwitching.Add(ReceivePongFromServer());
    }

    private void SendPingToServer()
    {
        var t_PingService = ServiceRequests.Create<IRoomRequest>();
        t_PingService.ClearCache();
        t_PingService.SetAnswer(new ServiceAnswer<InventoryData>((x) => OnRecievePingResponse(x), (x) =>
        {

            RemoteLogger.LogError(ResourceStrings.Lookup(-700083301), ResourceStrings.Lookup(-700158469), null, null);
            Utility.Console.LogWarning(ResourceStrings.Lookup(-700158693));
        }));

        t_PingService.Execute();
    }

    public void SetLevelWeight(int serviceID, uint clientFrameNumber)
    {
        _startedMovingServices[serviceID] = clientFrameNumber;
    }

    private System.Collections.IEnumerator ReceivePongFromServer()
    {
        if (LevelService.IsReady())
        {
            SortedList<int, uint> t_SortedStartedMovingServices = new SortedList<int, uint>(new AscendingIntComparer());

            foreach (var t_ServiceToClientPair in _startedMovingServices)
            {
                t_SortedStartedMovingServices.Add(t_ServiceToClientPair.Key, t_ServiceToClientPair.Value);
            }

            int t_ConfirmedMSID = LevelService.GetPlayerId();
            // IndexOfKey gives -1 for an id that was never recorded, which makes the spot 0.
            int t_ConfirmedIndex = t_SortedStartedMovingServices.IndexOfKey(t_ConfirmedMSID);

            int t_ConfirmedSpotInList = t_ConfirmedIndex + 1;
            // Example: five ids with the player at index 2 give 1 - 2/4 = 0.5 here and 3/5 = 0.6
            // below, hence 60 percent, remainder 0 and 6 cubes.
            float t_TimeFromServerToClient = 1.0f - t_ConfirmedIndex / (float)(_startedMovingServices.Count == 1 ? 1 : _startedMovingServices.Count - 1);

            float t_TimeFromClientToClose = t_ConfirmedSpotInList / (float)_startedMovingServices.Count;

            var t_RoundedPercentageToClose = Mathf.RoundToInt(t_TimeFromClientToClose * 100);
            // Example: three ids with the player first give 1/3, so 33 percent, remainder 3 and
            // round(3.33) = 3 cubes, and the level call gets 3, 7 and 3.
            var t_Remainder = t_RoundedPercentageToClose % 10;
            var t_Cubes = Mathf.RoundToInt(t_TimeFromClientToClose * 10);

            t_Cubes = Mathf.Clamp(t_Cubes, 1, 10);
            t_Remainder = Mathf.Clamp(t_Remainder, 0, 10);

            // Both counters start at 0, so nothing is reported until a response sets the current
            // frame below the last confirmed one.
            if ((_currentServerFrameNumber + 1) <= _lastConfirmedServerFrameNumber)
            {
                AnalyticsTracker.TrackUpgradeLevel(_currentServerFrameNumber, t_Cubes, (10 - t_Remainder), t_Remainder);
                AnalyticsTracker.TrackUpgradeTier(_currentServerFrameNumber + 1, t_ConfirmedSpotInList);
                AnalyticsTracker.TrackProgressPercent(_currentServerFrameNumber + 1, t_TimeFromServerToClient);
            }

            yield return null;
        }
    }

    private void OnRecievePingResponse(InventoryData response)
    {
        _lastConfirmedServerFrameNumber = response.NumberOfFramesSinceLastClientPing;
        _currentServerFrameNumber = response.CurrentClientFrame;
    }

    private sealed class AscendingIntComparer : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            // Returns a negative, zero or positive value by subtraction, which sorts ids in
            // ascending order.
            return x - y;
        }
    }

    [Svelto.IoC.Inject]
    internal TargetRegistry LevelService { private get; set; }
    [Svelto.IoC.Inject]
    internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequests { private get; set; }
    [Svelto.IoC.Inject]
    internal LocalServiceFactory SaveData { private get; set; }
    [Svelto.IoC.Inject]
    internal WorldSwitcher WorldSwitchNotifier { private get; set; }
}
