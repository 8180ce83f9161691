using Simulation;
using Svelto.ES;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns rail projectiles and plays their recoil, camera shake, muzzle flash and sound when a
/// tracked weapon node creates one; the local player's shots report their fire cost.
/// </summary>
internal sealed class RailShootingEngine : INodeEngine<INode>
{
    [Svelto.IoC.Inject]
    internal ProjectileSpawner Factory { private get; set; }

    public RailShootingEngine(WeaponFiredObservable weaponFiredObservable)
    {
        _weaponFired = weaponFiredObservable;
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(RailWeaponShootingNode) };
    }

    public void Add(INode node)
    {
        var shootingNode = (RailWeaponShootingNode)node;
        shootingNode.projectileCreationComponent.createProjectile.observers += OnCreateProjectile;
        _nodes.Add(shootingNode.ID, shootingNode);
    }

    public void Remove(INode node)
    {
        var shootingNode = (RailWeaponShootingNode)node;
        shootingNode.projectileCreationComponent.createProjectile.observers -= OnCreateProjectile;
        _nodes.Remove(shootingNode.ID);
    }

    void OnCreateProjectile(IProjectileCreationComponent projectileCreator, int weaponId)
    {
        RailWeaponShootingNode node;
        if (_nodes.TryGetValue(weaponId, out node))
        {
            Vector3 origin = WeaponAimHelper.GetPrimaryMuzzlePosition(node.muzzleFlashComponent);
            Vector3 direction = projectileCreator.launchDirection;

            Factory.FireRail(node, ref origin, ref direction);

            node.afterEffectsComponent.applyRecoil.Dispatch(ref weaponId);
            node.afterEffectsComponent.applyCamShake.Dispatch(ref weaponId);
            node.afterEffectsComponent.playMuzzleFlash.Dispatch(ref weaponId);
            node.afterEffectsComponent.playFiringSound.Dispatch(ref weaponId);

            if (node.weaponOwner.weaponOwnedByMe)
            {
                float fireCost = node.weaponFireCostComponent.weaponFireCost;
                _weaponFired.Dispatch(ref fireCost);
            }
        }
    }

    readonly WeaponFiredObservable _weaponFired;
    readonly Dictionary<int, RailWeaponShootingNode> _nodes = new Dictionary<int, RailWeaponShootingNode>();
}
