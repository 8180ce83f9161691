/*
 * Loads two opt-in flags through a service request as soon as dependencies are injected, exposes
 * them and saves them back. The stored allowed entry is the inverse of _disabled, so both loading
 * and saving negate it. Listeners added with AddLoadedListener run once the load answer arrives. A
 * failed load only logs, leaving IsLoaded false and the listeners uncalled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.IoC;
using Svelto.ServiceLayer;

class OptInSettingsEngine : IDependencyAware
{
    [Inject] public RequestFactory RequestFactory { private get; set; }

    bool _enabled;
    bool _disabled;
    bool _loaded;
    Action _onLoaded;

    /// <summary>
    /// Synchronized locks on the instance, so concurrent adds and removes do not lose updates to
    /// the listener delegate.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLoadedListener(Action listener)
    {
        _onLoaded += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLoadedListener(Action listener)
    {
        _onLoaded -= listener;
    }

    public void OnDependenciesInjected()
    {
        IServiceRequest loadRequest = ((IServiceRequestFactory)RequestFactory).Create<ILoadOptInSettingsRequest>().SetAnswer(new ServiceAnswer<Dictionary<string, object>>(OnSettingsLoaded,
        error =>
        {
            RemoteLogger.LogErrorWithDefaults(error.errorBody, null, null, null);
            Utility.Console.LogError(error.errorBody);
        }));

        loadRequest.Execute();
    }

    public bool IsLoaded()
    {
        return _loaded;
    }

    public bool IsEnabled()
    {
        return _enabled;
    }

    public bool IsDisabled()
    {
        return _disabled;
    }

    /// <summary>
    /// Sets both flags in memory only; nothing is saved.
    /// </summary>
    public void SetFlags(bool enabled, bool disabled)
    {
        _enabled = enabled;
        _disabled = disabled;
    }

    public void SetEnabled(bool enabled)
    {
        // Saves only when the value actually changes.
        if (_enabled != enabled)
        {
            _enabled = enabled;
            SaveSettings();
        }
    }

    public void SaveSettings()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add(ResourceStrings.Lookup(-700167957), _enabled);
        dic.Add(ResourceStrings.Lookup(-700168138), !_disabled);

        // Only a failure handler is attached; success is not reported.
        IServiceRequest saveRequest = ((IServiceRequestFactory)RequestFactory).Create<ISaveOptInSettingsRequest, Dictionary<string, object>>(dic).SetAnswer(new ServiceAnswer(OnSaveFailed));
        saveRequest.Execute();
    }

    void OnSettingsLoaded(Dictionary<string, object> x)
    {
        _loaded = true;
        // A missing or null allowed entry counts as allowed, so _disabled becomes false. A missing
        // or null enabled entry sets _enabled to false.
        bool allowed = true;
        if (x.ContainsKey(ResourceStrings.Lookup(-700168138)) && x[ResourceStrings.Lookup(-700168138)] != null)
        {
            allowed = (bool)x[ResourceStrings.Lookup(-700168138)];
        }

        _disabled = !allowed;
        if (x.ContainsKey(ResourceStrings.Lookup(-700167957)) && x[ResourceStrings.Lookup(-700167957)] != null)
        {
            _enabled = (bool)x[ResourceStrings.Lookup(-700167957)];
        }
        else
        {
            _enabled = false;
        }

        if (_onLoaded != null)
            _onLoaded();
    }

    void OnSaveFailed(ServiceBehaviour behaviour)
    {
        ErrorWindow.ShowStandardErrorWindow(behaviour);
    }
}
