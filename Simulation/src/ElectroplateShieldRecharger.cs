using System;
using UnityEngine;

/// <summary>
/// Computes the electroplate shield from time since the last break or hit, instead of adding charge
/// each tick, and feeds the cube's shield display and sounds.
/// </summary>
internal sealed class ElectroplateShieldRecharger : IBuffObserver
{
    private float _currentMaxShield;
    private ElectroplateCube _electroplateCube;
    private ProjectileRegistry _projectileRegistry;
    private EventBus _eventBus;
    private TargetRegistry _targetRegistry;
    private TargetHierarchyMap _targetHierarchyMap;
    private IPlayerBuffs _playerBuffs;
    private bool _playZeroShieldWarning;
    private float _lastBrokenEnergyZeroStampDate;
    private float _canvasMachineShield;
    private Cube _shieldData;
    private int _ownerId = -1;
    private int _machineID = -1;

    public ElectroplateShieldRecharger(ElectroplateCube electroplateCube)
    {
        _electroplateCube = electroplateCube;
    }

    void IBuffObserver.OnBuffChanged(PlayerBuffsData data)
    {
        _currentMaxShield = GetShieldData().MaxShields;
    }

    int IBuffObserver.GetBuffCount()
    {
        return _ownerId;
    }

    public Cube GetShieldData()
    {
        return _shieldData;
    }

    private void SetShieldData(Cube shieldData)
    {
        _shieldData = shieldData;
    }

    public void Initialize(EventBus eventBus, TargetRegistry targetRegistry, TargetHierarchyMap targetHierarchyMap, ProjectileRegistry projectileRegistry, IPlayerBuffs playerBuffs)
    {
        _eventBus = eventBus;
        _projectileRegistry = projectileRegistry;
        _targetRegistry = targetRegistry;
        _targetHierarchyMap = targetHierarchyMap;
        _playerBuffs = playerBuffs;
        _eventBus.AddPlayerRegisteredListener(FuseBlowCallback);
        _eventBus.AddPlayerRespawnedListener(BreakCallback);
    }

    public void ApplyElectroplateUpgrade(OverclockerLevelData overclockerLevelData)
    {
        // Rounds up the scaled maximum, so 10 shields with a 1.25 multiplier gives 13.
        _currentMaxShield = Mathf.Ceil(GetShieldData().MaxShields * overclockerLevelData.electroplateShield);
    }

    public void ResetRecharge()
    {
        _lastBrokenEnergyZeroStampDate = MachineRegistry.GetElapsedSeconds();
        _canvasMachineShield = 0;
        if (GetShieldData() != null)
        {
            GetShieldData().shields = 0;
        }
    }

    public void StopWarnings()
    {
        if (Fabric.EventManager.Instance != null)
        {
            _electroplateCube.StopZeroShieldWarningLoop();
            _electroplateCube.StopRechargingSound();
        }
    }

    public void Cleanup()
    {
        _electroplateCube.OnElectroPlateTick -= ElectroplateCube_OnElectroPlateTick;
        _eventBus.RemovePlayerRespawnedListener(BreakCallback);
        _projectileRegistry.Unregister(_machineID, this);
        _electroplateCube = null;
        SetShieldData(null);
        _eventBus = null;
        _projectileRegistry = null;
        _targetRegistry = null;
    }

    internal void MarkRechargeReady()
    {
        // A stamp of float.MinValue makes the disabled-charging window already over, so recharge
        // starts at once.
        _lastBrokenEnergyZeroStampDate = float.MinValue;
    }

    private void ElectroplateCube_OnElectroPlateTick()
    {
        float currentShield = CalculateShields(MachineRegistry.GetElapsedSeconds());
        // Sound state changes only once the charging-disabled window after the last break has
        // passed.
        if (MachineRegistry.GetElapsedSeconds() - _lastBrokenEnergyZeroStampDate > _electroplateCube.chargingDisabledTime)
        {
            if (currentShield < _currentMaxShield && !_playZeroShieldWarning)
            {
                _electroplateCube.StartRechargingSound();
                _electroplateCube.StopZeroShieldWarningLoop();
                _playZeroShieldWarning = true;
            }
            else
            {
                _playZeroShieldWarning = false;
            }
        }
        // Divides by the maximum, so a maximum of zero gives a non-finite ratio.
        _electroplateCube.UpdateShields(currentShield / _currentMaxShield);
        GetShieldData().shields = (int)currentShield;
    }

    private void FuseBlowCallback(PlayerInfo player)
    {
        CubeGridLocation posComponent = _electroplateCube.GetComponent<CubeGridLocation>();
        PlacementInfo placement = player.profile.modelSource.GetChunkData(posComponent.gridLocation);
        if (placement != null && placement.GetTarget() == _electroplateCube.gameObject)
        {
            _playerBuffs.AddBuffObserver(this);
            SetShieldData(placement.GetOwner());
            _ownerId = player.playerId;
            _machineID = _targetHierarchyMap.GetStored(TargetType.Player, _ownerId);
            _currentMaxShield = GetShieldData().MaxShields;
            _canvasMachineShield = _currentMaxShield;
            // Backdating by chargingDisabledTime lets recharge start immediately after
            // registration.
            _lastBrokenEnergyZeroStampDate = MachineRegistry.GetElapsedSeconds() - _electroplateCube.chargingDisabledTime;
            // Registers only once: after finding its own placement the listener removes itself.
            _eventBus.RemovePlayerRegisteredListener(FuseBlowCallback);
            _electroplateCube.OnElectroPlateTick += ElectroplateCube_OnElectroPlateTick;
            _playZeroShieldWarning = false;
            _projectileRegistry.Register(_machineID, this);
        }
    }

    private void BreakCallback(PlayerInfo player)
    {
        if (_ownerId == player.playerId)
        {
            _lastBrokenEnergyZeroStampDate = 0;

            if (GetShieldData() != null)
            {
                GetShieldData().shields = (int)_currentMaxShield;
            }
        }
    }

    public void AbsorbDamage(Cube data, CallbackRegistry.CallbackArgs op)
    {
        // A hit stamped before the last break is treated as happening at the break, so charge is
        // never counted twice.
        float brokenEnergyZeroStampDate = op.timeStamp;
        if (brokenEnergyZeroStampDate < _lastBrokenEnergyZeroStampDate)
        {
            brokenEnergyZeroStampDate = _lastBrokenEnergyZeroStampDate;
        }

        float rechargedWhenDamageTaken = CalculateShields(brokenEnergyZeroStampDate);
        // Absorbs at most the whole shield charge at hit time, truncated to int; for example 7.6
        // charge against a hit of 10 absorbs 7.
        op.actualHitValue = System.Math.Min((int) rechargedWhenDamageTaken, op.hitValue);
        rechargedWhenDamageTaken -= op.actualHitValue;

        //update charging time
        _lastBrokenEnergyZeroStampDate = brokenEnergyZeroStampDate;
        _canvasMachineShield = rechargedWhenDamageTaken;

        float finalShield = CalculateShields(MachineRegistry.GetElapsedSeconds());

        // The zero-shield sounds play only on the transition from positive shields to empty.
        if (data.shields > 0 && finalShield <= 0)
        {
            if (_targetRegistry.GetPlayerId() == op.ownerPlayerId)
            {
                _electroplateCube.PlayZeroShieldsSoundFeedback();
            }
            else
            {
                _electroplateCube.PlayZeroShieldsSound();
            }
            _electroplateCube.PlayZeroShieldWarningLoop();
        }
        data.shields = (int)finalShield;
        _electroplateCube.StopRechargingSound();
        _playZeroShieldWarning = false;
    }

    private float CalculateShields(float time)
    {
        // Linear recharge: with a maximum of 100 and rechargeTime 5, each second after the
        // disabled window adds 20, capped at the maximum.
        float chargingTime = time - (_lastBrokenEnergyZeroStampDate + _electroplateCube.chargingDisabledTime);
        float shields = _canvasMachineShield;
        if (chargingTime > 0)
        {
            shields = System.Math.Min(_canvasMachineShield + chargingTime * _currentMaxShield / _electroplateCube.rechargeTime, _currentMaxShield);
        }
        return shields;
    }
}
