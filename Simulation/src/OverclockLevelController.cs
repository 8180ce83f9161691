using Simulation;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Drives the local player's overclock level view; the view reference exists only between
/// OnLevelShown and OnLevelHidden.
/// </summary>
internal sealed class OverclockLevelController : IDependencyAware, IOverclockLevelListener, IWaitForFrameworkDestruction
{
    private OverclockLevelView _overclockLevelView;

    [Inject]
    public AbilityService LevelEvents { private get; set; }

    [Inject]
    public TargetRegistry TeamLookup { private get; set; }

    [Inject]
    public AltimeterManager ElectroplateEvents { private get; set; }

    [Inject]
    public IBoolEventSource ViewVisibility { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        LevelEvents.AddLevelUpListener(OnLevelUp);
        LevelEvents.AddCycleChangedListener(OnCycleChanged);
        ElectroplateEvents.AddStartListener(OnStartAnimationSequenceEnd);
        // Events that arrive while no view is shown would dereference a null view here and in the
        // handlers below.
        ViewVisibility.AddStateListener((int machineId, bool hidden) =>
        {
            _overclockLevelView.gameObject.SetActive(!hidden);
        });
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        LevelEvents.RemoveLevelUpListener(OnLevelUp);
        LevelEvents.RemoveCycleChangedListener(OnCycleChanged);
    }

    public void OnLevelShown(OverclockLevelView overclockLevelView)
    {
        _overclockLevelView = overclockLevelView;
        _overclockLevelView.SwitchToActiveMode();
        // Starts hidden; OnStartAnimationSequenceEnd makes it visible once the start sequence
        // finishes.
        _overclockLevelView.gameObject.SetActive(false);
    }

    public void OnLevelHidden(OverclockLevelView overclockLevelView)
    {
        _overclockLevelView = null;
    }

    private void OnLevelUp(int machineId, uint index, OverclockerLevelData overclockerLevelData)
    {
        if (TeamLookup.IsPlayer(TargetType.Player, machineId))
        {
            _overclockLevelView.LevelUp(index);
        }
    }

    private void OnCycleChanged(int machineId, float cost, float cyclesGathered, float cooldown)
    {
        if (TeamLookup.IsPlayer(TargetType.Player, machineId))
        {
            // Cycles are floored for display, so 2.9 gathered cycles shows as 2.
            _overclockLevelView.UpdateClockCycles(Mathf.FloorToInt(cyclesGathered), cooldown);
        }
    }

    private void OnStartAnimationSequenceEnd()
    {
        _overclockLevelView.gameObject.SetActive(true);
    }
}
