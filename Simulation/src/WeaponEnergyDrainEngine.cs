using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using UnityEngine;

/// <summary>
/// Keeps the local machine's power bar, full and refilling when the battle's HUD hands it over: each
/// shot the local player fires takes its fire cost from the bar, and while the bar's refill is on
/// (the cloak pauses it) the bar fills back up over the refill time of the power bar settings, faster
/// by the refill bonus RefillBonusEngine reports (power a second, 0 when no booster is active). The
/// bar's fill follows its power.
/// </summary>
internal sealed class WeaponEnergyDrainEngine : INodeEngine<INode>, ITickable, IDependencyAware, IWaitForFrameworkDestruction
{
    const float FullPower = 1f;

    public WeaponEnergyDrainEngine(WeaponFiredObserver weaponFiredObserver, FloatObserver refillObserver)
    {
        _weaponFiredObserver = weaponFiredObserver;
        _refillObserver = refillObserver;

        _weaponFiredObserver.AddAction(OnWeaponFired);
        _refillObserver.AddAction(OnRefillChanged);
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        RequestFactory.Create<IPowerBarSettingsRequest>().SetAnswer(new ServiceAnswer<PowerBarSettingsData>(OnSettingsLoaded)).Execute();
    }

    public void OnFrameworkDestroyed()
    {
        _weaponFiredObserver.RemoveAction(OnWeaponFired);
        _refillObserver.RemoveAction(OnRefillChanged);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(PowerBarNode) };
    }

    public void Add(INode node)
    {
        _powerBar = ((PowerBarNode)node).powerBarDataComponent;
        _powerBar.progressiveIncrementActive = true;
        SetPower(FullPower);
    }

    public void Remove(INode node)
    {
        _powerBar = null;
    }

    public void Tick(float deltaSec)
    {
        if (_powerBar == null || !_powerBar.progressiveIncrementActive || _powerBar.powerValue >= FullPower)
            return;

        SetPower(_powerBar.powerValue + deltaSec * (_refillPerSecond + _refillBonus));
    }

    void OnWeaponFired(float fireCost)
    {
        if (_powerBar != null)
            SetPower(_powerBar.powerValue - fireCost);
    }

    void OnSettingsLoaded(PowerBarSettingsData settings)
    {
        _refillPerSecond = FullPower / settings.refillTime;
    }

    void OnRefillChanged(float refillBonus)
    {
        _refillBonus = refillBonus;
    }

    void SetPower(float power)
    {
        _powerBar.powerValue = Mathf.Clamp(power, 0f, FullPower);
        _powerBar.fillAmount = _powerBar.powerValue / FullPower;
    }

    readonly WeaponFiredObserver _weaponFiredObserver;
    readonly FloatObserver _refillObserver;
    IPowerBarDataComponent _powerBar;
    float _refillPerSecond;
    float _refillBonus;
}
