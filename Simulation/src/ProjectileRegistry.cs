/*
 * Keeps shield rechargers per machine, keyed by grid position, and forwards each cube-damage
 * callback to the recharger at the damaged cube's position. The map is created and the damage
 * listener attached in OnDependenciesInjected, so every other method needs that to have run first.
 * OnFrameworkDestroyed detaches the listener and empties the map.
 */
using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

sealed class ProjectileRegistry : IDependencyAware, IWaitForFrameworkDestruction
{
    Dictionary<int, Dictionary<Byte3, ElectroplateShieldRecharger>> _rechargersByMachine;

    [Inject]
    internal CallbackRegistry Callbacks { private get; set; }

    void IDependencyAware.OnDependenciesInjected()
    {
        _rechargersByMachine = new Dictionary<int, Dictionary<Byte3, ElectroplateShieldRecharger>>();
        Callbacks.AddCubeDamagedListener(OnCubeDamaged);
    }

    public void OnFrameworkDestroyed()
    {
        Callbacks.RemoveCubeDamagedListener(OnCubeDamaged);
        _rechargersByMachine.Clear();
    }

    public void Register(int machineId, ElectroplateShieldRecharger recharger)
    {
        Dictionary<Byte3, ElectroplateShieldRecharger> rechargers = null;

        if (!_rechargersByMachine.TryGetValue(machineId, out rechargers))
        {
            rechargers = new Dictionary<Byte3, ElectroplateShieldRecharger>();
            _rechargersByMachine.Add(machineId, rechargers);
        }

        // Add throws ArgumentException if the machine already has a recharger at that grid
        // position.
        rechargers.Add(recharger.GetShieldData().gridPosition, recharger);
    }

    public void Unregister(int machineId, ElectroplateShieldRecharger recharger)
    {
        Dictionary<Byte3, ElectroplateShieldRecharger> rechargers;

        if (_rechargersByMachine.TryGetValue(machineId, out rechargers))
        {
            // The machine's inner map stays even when it becomes empty, and an unknown machine is
            // ignored.
            rechargers.Remove(recharger.GetShieldData().gridPosition);
        }
    }

    internal void MarkRechargeReady(int machineId)
    {
        Dictionary<Byte3, ElectroplateShieldRecharger> rechargers;

        if (_rechargersByMachine.TryGetValue(machineId, out rechargers))
        {
            // Marks every recharger of that machine; an unknown machine does nothing.
            foreach (KeyValuePair<Byte3, ElectroplateShieldRecharger> pair in rechargers)
            {
                pair.Value.MarkRechargeReady();
            }
        }
    }

    void OnCubeDamaged(int machineId, Cube cube, CallbackRegistry.CallbackArgs args)
    {
        Dictionary<Byte3, ElectroplateShieldRecharger> rechargers;
        ElectroplateShieldRecharger recharger;

        // Damage on an unknown machine, or to a cube with no recharger at its position, is
        // ignored.
        if (_rechargersByMachine.TryGetValue(machineId, out rechargers) && rechargers.TryGetValue(cube.gridPosition, out recharger))
        {
            recharger.AbsorbDamage(cube, args);
        }
    }
}
