/*
 * Fetches a packed tier table once, as soon as dependencies are injected. Listeners that register
 * before it arrives are queued on two multicast delegates. Listeners registering afterwards are
 * called at once with the cached table. On arrival the table is cached, both delegates run and are
 * then reset to empty, so each queued listener fires exactly once. On failure a standard error
 * window is shown and the queued listeners stay waiting.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class TierDataProvider : IDependencyAware, ITierData
{
    void IDependencyAware.OnDependenciesInjected()
    {
        var serviceRequest = RequestFactory.Create<IRequestTask>()
                 .SetAnswer(new ServiceAnswer<PackedDataTable>(OnSettings, onFailed));
        serviceRequest.Execute();
    }

    [Inject]
    public IServiceRequestFactory RequestFactory
    {
        private get
        {
            return _serviceFactory;
        }

        set
        {
            _serviceFactory = value;
        }
    }

    public void RegisterOnTierDataLoaded(Action<List<float>, List<uint>, List<string>> onTierDataLoaded)
    {
        // A non-null cached table means loading has finished, so the listener runs immediately
        // instead of being queued.
        if (_tier != null)
            onTierDataLoaded(_tier.positions, _tier.indices, _tier.names);
        else
            OnTierDataLoaded += onTierDataLoaded;
    }

    public void RegisterOnFusionShieldTierDataLoaded(Action<List<uint>> onFusionShieldTierDataLoaded)
    {
        if (_tier != null)
            onFusionShieldTierDataLoaded(_tier.flags);
        else
            OnFusionShieldTierDataLoaded += onFusionShieldTierDataLoaded;
    }

    void OnSettings(PackedDataTable settingsAnswer)
    {
        _tier = settingsAnswer;

        // The delegates start as empty lambdas, so invoking them needs no null check even with no
        // listeners.
        OnTierDataLoaded(_tier.positions, _tier.indices, _tier.names);
        OnFusionShieldTierDataLoaded(_tier.flags);

        // Dropping the queued listeners prevents repeat calls and releases their references.
        OnTierDataLoaded = (tierDurations, tierCosts, prefab) => { };
        OnFusionShieldTierDataLoaded = (tierShieldCost) => { };
    }

    void onFailed(ServiceBehaviour serviceBehaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(serviceBehaviour);
    }

    Action<List<float>, List<uint>, List<string>> OnTierDataLoaded = (tierDurations, tierCosts, prefab) => { };
    Action<List<uint>> OnFusionShieldTierDataLoaded = (tierShieldCost) => { };
    PackedDataTable _tier;
    IServiceRequestFactory _serviceFactory;
}
