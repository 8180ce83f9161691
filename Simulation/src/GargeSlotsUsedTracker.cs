/*
 * Records which garage slots were current at world switches and reports the number of distinct
 * ones to analytics.
 */
using System.Collections.Generic;
using System.Collections;


public sealed class GargeSlotsUsedTracker : IDependencyAware
{
    /// <summary>
    /// Static, so the seen slots persist across instances for the whole session; a slot already
    /// present is not added again.
    /// </summary>
    static List<uint> _slotsUsed = new List<uint>();
    void IDependencyAware.OnDependenciesInjected()
    {
        WorldSwitchDispatcher.OnWorldIsSwitching.Add(OnWorldIsSwitching());
    }
    [Svelto.IoC.Inject]
    internal IDispatchWorldSwitching WorldSwitchDispatcher { private get; set; }
    [Svelto.IoC.Inject]
    internal GarageController GarageService { private get; set; }

    private IEnumerator OnWorldIsSwitching()
    {
        if (!_slotsUsed.Contains(GarageService.GetCurrentSlot()))
            _slotsUsed.Add(GarageService.GetCurrentSlot());

        AnalyticsTracker.TrackCount(_slotsUsed.Count);
        yield return null;
    }
}
