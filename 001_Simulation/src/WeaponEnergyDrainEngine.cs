using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;
using System;
using UnityEngine;

/// <summary>
/// Keeps the local machine's power bar, full when the battle's HUD hands it over: each shot the
/// local player fires takes its fire cost from the bar, and while a refill module is active
/// (RefillBonusEngine reports the seconds a full refill takes, 0 when none) the bar fills back up
/// to full. The bar's fill follows its power.
/// </summary>
internal sealed class WeaponEnergyDrainEngine : INodeEngine<INode>, ITickable, IWaitForFrameworkDestruction
{
    const float FullPower = 1f;

    public WeaponEnergyDrainEngine(WeaponFiredObserver weaponFiredObserver, FloatObserver refillObserver)
    {
        _weaponFiredObserver = weaponFiredObserver;
        _refillObserver = refillObserver;

        _weaponFiredObserver.AddAction(OnWeaponFired);
        _refillObserver.AddAction(OnRefillChanged);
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
        SetPower(FullPower);
    }

    public void Remove(INode node)
    {
        _powerBar = null;
    }

    public void Tick(float deltaSec)
    {
        if (_powerBar == null || _refillTime <= 0f || _powerBar.powerValue >= FullPower)
            return;

        SetPower(_powerBar.powerValue + deltaSec * FullPower / _refillTime);
    }

    void OnWeaponFired(float fireCost)
    {
        if (_powerBar != null)
            SetPower(_powerBar.powerValue - fireCost);
    }

    void OnRefillChanged(float refillTime)
    {
        _refillTime = refillTime;
        if (_powerBar != null)
            _powerBar.progressiveIncrementActive = refillTime > 0f;
    }

    void SetPower(float power)
    {
        _powerBar.powerValue = Mathf.Clamp(power, 0f, FullPower);
        _powerBar.fillAmount = _powerBar.powerValue / FullPower;
    }

    readonly WeaponFiredObserver _weaponFiredObserver;
    readonly FloatObserver _refillObserver;
    IPowerBarDataComponent _powerBar;
    float _refillTime;
}
