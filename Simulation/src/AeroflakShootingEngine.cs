/*
 * Drives aeroflak firing for each accepted weapon node. Add subscribes the engine to the node's
 * projectile-creation observer and files the node under its ID, and Remove undoes both. When a
 * creation event arrives, its ID selects the node. The factory then spawns the shot from the
 * primary muzzle along the creator's launch direction, and four after-effect events follow. Only
 * when the local player owns the weapon is its fire cost passed to the weapon-fired observable.
 */
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class AeroflakShootingEngine: INodeEngine<INode>
{
    /// <summary>
    /// Filled by injection. It must be set before the first creation event, because the callback
    /// calls it without a null check.
    /// </summary>
    [Svelto.IoC.Inject]
    internal ProjectileSpawner Factory { get; private set; }

    public AeroflakShootingEngine(WeaponFiredObservable weaponFiredObserver)
    {
        _weaponFired = weaponFiredObserver;
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(AeroflakWeaponShootingNode) };
    }

    public void Add(INode node)
    {
        // AcceptedNodes limits input to this one node type. Any other node would make the cast
        // yield null, and the next line would then throw.
        var shootWeaponNode = node as AeroflakWeaponShootingNode;
        shootWeaponNode.projectileCreationComponent.createProjectile.observers += ProjectileCreatedCallback;
        // Dictionary.Add throws on a repeated ID, so a node must be removed before it is added
        // again.
        _nodeDatabase.Add(shootWeaponNode.ID, shootWeaponNode);
    }

    public void Remove(INode node)
    {
        var shootWeaponNode = node as AeroflakWeaponShootingNode;
        shootWeaponNode.projectileCreationComponent.createProjectile.observers -= ProjectileCreatedCallback;
        _nodeDatabase.Remove(shootWeaponNode.ID);
    }

    void ProjectileCreatedCallback(Simulation.IProjectileCreationComponent projectileCreator, int projectileId)
    {
        AeroflakWeaponShootingNode shootingWeaponNode;
        // The event's ID is looked up as a node ID. An ID with no registered node is ignored.
        if (_nodeDatabase.TryGetValue(projectileId, out shootingWeaponNode))
        {
            var weaponMuzzlePosition = WeaponAimHelper.GetPrimaryMuzzlePosition(shootingWeaponNode.muzzleFlashComponent);
            // Copied into locals because FireAeroflak takes both vectors by reference.
            Vector3 launchDirection = projectileCreator.launchDirection;

            Factory.FireAeroflak(shootingWeaponNode, ref weaponMuzzlePosition, ref launchDirection);

            shootingWeaponNode.afterEffectsComponent.applyRecoil.Dispatch(ref projectileId);
            shootingWeaponNode.afterEffectsComponent.applyCamShake.Dispatch(ref projectileId);
            shootingWeaponNode.afterEffectsComponent.playMuzzleFlash.Dispatch(ref projectileId);
            shootingWeaponNode.afterEffectsComponent.playFiringSound.Dispatch(ref projectileId);

            //if local player shot this
            if (shootingWeaponNode.weaponOwner.weaponOwnedByMe)
            {
                float weaponFireCost = shootingWeaponNode.weaponFireCostComponent.weaponFireCost;
                _weaponFired.Dispatch(ref weaponFireCost);
            }
        }
    }

    WeaponFiredObservable _weaponFired;
    Dictionary<int, AeroflakWeaponShootingNode> _nodeDatabase = new Dictionary<int, AeroflakWeaponShootingNode>();
}
