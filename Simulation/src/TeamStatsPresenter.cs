/*
 * Once dependencies are injected, registers a stats callback with the injected service for each ID
 * from MachineRegistry. Each reported base HP percentage is then forwarded to the view, with a
 * flag marking whether it is local.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class TeamStatsPresenter: IDependencyAware
{
	public TeamStatsPresenter()
	{
	}

    void IDependencyAware.OnDependenciesInjected()
    {
        int localPlatoonId = MachineRegistry.GetCurrentMachineId();
        HashSet<int> localPlatoonAvatars = MachineRegistry.GetUniqueIds();
        foreach (var pId in localPlatoonAvatars)
        {
            // The current machine's ID gets the local callback; all other IDs get the remote one.
            if (pId == localPlatoonId)
            {
                StatsService.Register(pId, UpdateLocalStats);
            }
            else
            {
                StatsService.Register(pId, UpdateRemoteStats);
            }
        }
    }

    [Svelto.IoC.Inject]
    public EffectService StatsService
    {
        private get; set;
    }

    public void UpdateLocalStats(float baseHPPercentage)
    {
        // SetView must have run before the first callback, because the view is used without a null
        // check.
        _teamStatsView.UpdateStats(true, baseHPPercentage);
    }

    public void UpdateRemoteStats(float baseHPPercentage)
    {
        _teamStatsView.UpdateStats(false, baseHPPercentage);
    }

    public void SetView(TeamBaseStatsView baseView)
    {
        _teamStatsView = baseView;
    }

    private TeamBaseStatsView _teamStatsView;
}
