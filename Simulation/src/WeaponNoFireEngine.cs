using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays a weapon's no-fire sound on the weapon when it is told the weapon cannot fire yet, and
/// stops it when that weapon fires.
/// </summary>
internal sealed class WeaponNoFireEngine : INodeEngine<INode>, ITickableBase, IWaitForFrameworkDestruction
{
    public WeaponNoFireEngine(WeaponNoFireObserver weaponNoFireObserver, FiringInfoObserver firingInfoObserver)
    {
        _weaponNoFireObserver = weaponNoFireObserver;
        _firingInfoObserver = firingInfoObserver;

        _weaponNoFireObserver.AddAction(OnWeaponNoFire);
        _firingInfoObserver.AddAction(OnWeaponFired);
    }

    public void OnFrameworkDestroyed()
    {
        _weaponNoFireObserver.RemoveAction(OnWeaponNoFire);
        _firingInfoObserver.RemoveAction(OnWeaponFired);
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(WeaponNoFireNode) };
    }

    public void Add(INode node)
    {
        var noFireNode = (WeaponNoFireNode)node;
        _weapons.Add(noFireNode.ID, noFireNode);
    }

    public void Remove(INode node)
    {
        _weapons.Remove(((WeaponNoFireNode)node).ID);
    }

    void OnWeaponNoFire(int weaponId)
    {
        WeaponNoFireNode weapon;
        if (_weapons.TryGetValue(weaponId, out weapon))
            EventManager.Instance.PostEvent(weapon.noFireAudioComponent.noFireAudio, EventAction.PlaySound, weapon.transformComponent.Transform.gameObject);
    }

    void OnWeaponFired(FiringInfo firingInfo)
    {
        WeaponNoFireNode weapon;
        if (_weapons.TryGetValue(firingInfo.weaponId, out weapon))
            EventManager.Instance.PostEvent(weapon.noFireAudioComponent.noFireAudio, EventAction.StopSound, weapon.transformComponent.Transform.gameObject);
    }

    readonly WeaponNoFireObserver _weaponNoFireObserver;
    readonly FiringInfoObserver _firingInfoObserver;
    readonly Dictionary<int, WeaponNoFireNode> _weapons = new Dictionary<int, WeaponNoFireNode>();
}
