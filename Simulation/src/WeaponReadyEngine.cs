using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires a machine's weapons in turn. When the cooldown engine reports a machine's group ready,
/// the next live weapon of its selected sub-category shoots, and the weapon after it is announced
/// as the next to fire. A shot another client reports fires that weapon directly. AI machines,
/// which select nothing, use the first sub-category they were given.
/// </summary>
internal sealed class WeaponReadyEngine : INodeEngine<INode>, IDependencyAware, IWaitForFrameworkDestruction
{
    public WeaponReadyEngine(WeaponReadyObserver weaponReadyObserver, FiringInfoObserver firingInfoObserver)
    {
        _weaponReadyObserver = weaponReadyObserver;
        _firingInfoObserver = firingInfoObserver;

        _weaponReadyObserver.AddAction(OnWeaponReady);
        _firingInfoObserver.AddAction(OnRemoteWeaponFired);
    }

    [Inject]
    internal AudioService WeaponSelection { private get; set; }

    public void OnDependenciesInjected()
    {
        WeaponSelection.AddWeaponSelectedListener(OnWeaponSelected);
    }

    public void OnFrameworkDestroyed()
    {
        WeaponSelection.RemoveWeaponSelectedListener(OnWeaponSelected);
        _weaponReadyObserver.RemoveAction(OnWeaponReady);
        _firingInfoObserver.RemoveAction(OnRemoteWeaponFired);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(NextWeaponToFireNode) };
    }

    public void Add(INode obj)
    {
        var node = (NextWeaponToFireNode)obj;
        int machineId = node.ownerComponent.machineId;
        WeaponSubCategory subCategory = node.weaponSubCategory.weaponSubCategory;

        _weapons.Add(node.ID, node);

        if (_selectedSubCategory.ContainsKey(machineId) == false)
            _selectedSubCategory.Add(machineId, subCategory);

        GetTurn(machineId, subCategory).weapons.Add(node);
    }

    public void Remove(INode obj)
    {
        var node = (NextWeaponToFireNode)obj;

        _weapons.Remove(node.ID);
        GetTurn(node.ownerComponent.machineId, node.weaponSubCategory.weaponSubCategory).weapons.Remove(node);
    }

    void OnWeaponSelected(int machineId, WeaponSubCategory subCategory)
    {
        _selectedSubCategory[machineId] = subCategory;
    }

    void OnWeaponReady(int machineId)
    {
        WeaponSubCategory subCategory;
        if (_selectedSubCategory.TryGetValue(machineId, out subCategory) == false)
            return;

        FiringTurn turn = GetTurn(machineId, subCategory);
        int count = turn.weapons.Count;

        for (int i = 0; i < count; i++)
        {
            NextWeaponToFireNode weapon = turn.weapons[(turn.next + i) % count];

            if (weapon.healthStatusComponent.isDestroyed == false)
            {
                turn.next = (turn.next + i + 1) % count;
                Fire(weapon);

                int nextWeaponId = turn.weapons[turn.next].ID;
                weapon.fireOrderComponent.nextElegibleWeaponToFire.Dispatch(ref nextWeaponId);
                return;
            }
        }
    }

    void OnRemoteWeaponFired(FiringInfo firingInfo)
    {
        NextWeaponToFireNode weapon;
        if (_weapons.TryGetValue(firingInfo.weaponId, out weapon))
            Fire(weapon);
    }

    static void Fire(NextWeaponToFireNode weapon)
    {
        IShootingComponent shooting = weapon.shootingComponent;
        int weaponId = weapon.ID;

        shooting.justFired = true;
        shooting.lastFireTime = Time.time;
        shooting.shotIsGoingTobeFired.Dispatch(ref weaponId);
    }

    FiringTurn GetTurn(int machineId, WeaponSubCategory subCategory)
    {
        Dictionary<WeaponSubCategory, FiringTurn> turns;
        if (_turns.TryGetValue(machineId, out turns) == false)
        {
            turns = new Dictionary<WeaponSubCategory, FiringTurn>();
            _turns.Add(machineId, turns);
        }

        FiringTurn turn;
        if (turns.TryGetValue(subCategory, out turn) == false)
        {
            turn = new FiringTurn();
            turns.Add(subCategory, turn);
        }

        return turn;
    }

    sealed class FiringTurn
    {
        public readonly List<NextWeaponToFireNode> weapons = new List<NextWeaponToFireNode>();
        public int next;
    }

    readonly WeaponReadyObserver _weaponReadyObserver;
    readonly FiringInfoObserver _firingInfoObserver;
    readonly Dictionary<int, NextWeaponToFireNode> _weapons = new Dictionary<int, NextWeaponToFireNode>();
    readonly Dictionary<int, WeaponSubCategory> _selectedSubCategory = new Dictionary<int, WeaponSubCategory>();
    readonly Dictionary<int, Dictionary<WeaponSubCategory, FiringTurn>> _turns = new Dictionary<int, Dictionary<WeaponSubCategory, FiringTurn>>();
}
