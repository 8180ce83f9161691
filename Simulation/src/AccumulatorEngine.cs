using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using System;
using System.Collections.Generic;

/// <summary>
/// Counts, for the HUD's auto-regen timer, the whole seconds since the local player's machine last
/// lost health: the count starts when it is hit, shows on the timer while it runs, and the first
/// auto-regen animation plays when it starts.
/// </summary>
internal sealed class AccumulatorEngine : IEngine, ITickable, Svelto.Context.IWaitForFrameworkDestruction, IDependencyAware
{
    [Inject]
    internal HealthService Health { private get; set; }

    [Inject]
    internal TargetRegistry Players { private get; set; }

    public void OnDependenciesInjected()
    {
        Health.RegisterToHealthComponentForChanges(OnHealthChanged);
    }

    public void OnFrameworkDestroyed()
    {
        Health.UnregisterToHealthComponentForChanges(OnHealthChanged);
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IAutoRegenView) };
    }

    public void Add(IComponent component)
    {
        _views.Add((IAutoRegenView)component);
    }

    public void Remove(IComponent component)
    {
        _views.Remove((IAutoRegenView)component);
    }

    public void Tick(float deltaSec)
    {
        if (_counting == false)
            return;

        int secondsBefore = (int)_secondsSinceHit;
        _secondsSinceHit += deltaSec;

        if ((int)_secondsSinceHit != secondsBefore)
            ShowTimer();
    }

    void OnHealthChanged(int shooterId, int targetId, int health, TargetType targetType)
    {
        if (targetType != TargetType.Player || Players.IsPlayer(TargetType.Player, targetId) == false)
            return;

        _counting = true;
        _secondsSinceHit = 0f;
        ShowTimer();
        for (int i = 0; i < _views.Count; i++)
            _views[i].PlayFirstAutoRegenAnimation();
    }

    void ShowTimer()
    {
        for (int i = 0; i < _views.Count; i++)
            _views[i].SetTimerLabel((int)_secondsSinceHit, _counting);
    }

    readonly List<IAutoRegenView> _views = new List<IAutoRegenView>();
    float _secondsSinceHit;
    bool _counting;
}
