/*
 * Loads the weapon stats table once its dependencies are injected and serves lookups from it by
 * weapon sub-category. The load reply either stores the table, sets the initialized flag and fires
 * the ready event, or stores the failed behaviour. When the framework finishes initializing, a
 * stored failure is logged and shown in an error window once, then cleared. Callers register
 * through WhenInitialized to find out when lookups become valid.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class WeaponStatsProvider : IDependencyAware, IWaitForFrameworkInitialization
{
    private ServiceBehaviour failedBehaviour;
    private IServiceRequestFactory requestFactory;
    private bool initialized;
    private Dictionary<WeaponSubCategory, WeaponStatsData> weaponStats = new Dictionary<WeaponSubCategory, WeaponStatsData>();

    /// <summary>
    /// Starting with an empty delegate means the event can always be invoked without a null check.
    /// </summary>
    private event Action onInitialized = delegate { };

    void IDependencyAware.OnDependenciesInjected()
    {
        // The flag is cleared before each request so IsInitialized stays false until that reply
        // arrives.
        SetInitialized(false);
        LoadWeaponStats();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        if (failedBehaviour != null)
        {
            if (failedBehaviour.exceptionThrown != null)
                Debug.LogException(failedBehaviour.exceptionThrown);
            else
                Debug.LogException(new Exception(ResourceStrings.Lookup(-700083695)));

            ErrorWindow.ShowStandardErrorWindow(failedBehaviour);
            failedBehaviour = null;
        }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get { return requestFactory; }
        set { requestFactory = value; }
    }

    public void WhenInitialized(Action onReady)
    {
        // The callback stays subscribed even when it runs immediately, so it also runs on any
        // later successful load unless RemoveWhenInitialized is called.
        onInitialized += onReady;
        if (IsInitialized())
            onReady();
    }

    public void RemoveWhenInitialized(Action onReady)
    {
        onInitialized -= onReady;
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    private void SetInitialized(bool value)
    {
        initialized = value;
    }

    private void LoadWeaponStats()
    {
        WeaponStatsRequest2 request = RequestFactory.Create<WeaponStatsRequest2>();
        request.SetAnswer(new ServiceAnswer<Dictionary<WeaponSubCategory, WeaponStatsData>>(
            stats =>
            {
                // The reply replaces the whole table rather than merging it with the old one.
                weaponStats = stats;
                SetInitialized(true);
                onInitialized();
            },
            behaviour => failedBehaviour = behaviour));
        request.Execute();
    }

    public WeaponStatsData GetWeaponStats(WeaponSubCategory category)
    {
        // The dictionary indexer throws KeyNotFoundException for a category missing from the
        // table, which includes every category before the first load completes.
        return weaponStats[category];
    }
}
