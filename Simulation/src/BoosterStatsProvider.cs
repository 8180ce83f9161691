/*
 * Loads booster stats once through a service request and hands them out by booster id. Dependency
 * injection starts the request. On success the returned dictionary replaces the empty one, the
 * provider becomes ready and every subscriber is called. On failure the error is held until the
 * framework reports it is initialized, then it is logged and shown in the standard error window.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class BoosterStatsProvider : IDependencyAware, IWaitForFrameworkInitialization
{
    private ServiceBehaviour _exceptionThrown;

    private Dictionary<uint, BoosterStatsData> _boosterStatsData;

    private Action _onServiceInitialised;

    private bool _isInitialized;

    private bool _frameworkInitialized;

    private static Action OnLoadingFinished;

    public BoosterStatsProvider()
    {
        // Starts empty so the provider exists before data arrives; until the answer replaces it,
        // GetBoosterStats throws KeyNotFoundException for any id.
        _boosterStatsData = new Dictionary<uint, BoosterStatsData>();
        if (OnLoadingFinished == null)
        {
            // The delegate is seeded with a shared no-op so that invoking it on success never
            // meets a null delegate, even with no subscribers.
            OnLoadingFinished = OnLoadingFinishedImpl;
        }
        _onServiceInitialised = OnLoadingFinished;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void Add_OnServiceInitialised(Action action)
    {
        _onServiceInitialised += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    private void Remove_OnServiceInitialised(Action action)
    {
        _onServiceInitialised -= action;
    }

    void IDependencyAware.OnDependenciesInjected()
    {
        // RequestFactory must already be injected here; readiness is cleared before the request,
        // so IsReady stays false while it is pending.
        Set_IsInitialized(false);
        StartGetBoosterStatsDataRequest();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _frameworkInitialized = true;
        // Covers a request that failed before this callback; a failure that arrives later
        // re-enters here through OnExceptionThrown.
        if (_exceptionThrown != null)
        {
            if (_exceptionThrown.exceptionThrown != null)
            {
                Debug.LogException(_exceptionThrown.exceptionThrown);
            }
            else
            {
                Debug.LogException(new Exception(ResourceStrings.Lookup(-700083695)));
            }
            ErrorWindow.ShowStandardErrorWindow(_exceptionThrown);
            _exceptionThrown = null;
        }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get;
        set;
    }

    public void Subscribe(Action action)
    {
        _onServiceInitialised += action;
        // Without this, a subscriber added after loading would never be called, because the
        // success event has already fired.
        if (IsReady())
        {
            action();
        }
    }

    public void Unsubscribe(Action action)
    {
        _onServiceInitialised -= action;
    }

    public bool IsReady()
    {
        return _isInitialized;
    }

    private void Set_IsInitialized(bool value)
    {
        _isInitialized = value;
    }

    private void StartGetBoosterStatsDataRequest()
    {
        GetBoosterStatsDataRequest getBoosterStatsDataRequest = RequestFactory.Create<GetBoosterStatsDataRequest>();
        getBoosterStatsDataRequest.SetAnswer(new ServiceAnswer<Dictionary<uint, BoosterStatsData>>(OnBoostersStatsReceived, OnExceptionThrown));
        getBoosterStatsDataRequest.Execute();
    }

    public BoosterStatsData GetBoosterStats(uint boosterId)
    {
        return _boosterStatsData[boosterId];
    }

    private static void OnLoadingFinishedImpl()
    {
    }

    private void OnBoostersStatsReceived(Dictionary<uint, BoosterStatsData> boosterStatsData)
    {
        _boosterStatsData = boosterStatsData;
        Set_IsInitialized(true);
        _onServiceInitialised();
    }

    private void OnExceptionThrown(ServiceBehaviour exceptionThrown)
    {
        _exceptionThrown = exceptionThrown;
        if (_frameworkInitialized)
        {
            ((IWaitForFrameworkInitialization)this).OnFrameworkInitialized();
        }
    }
}
