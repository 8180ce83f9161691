using Simulation;
using Svelto.ES;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts a projectile weapon's shot: when a weapon is about to fire, the direction it launches in
/// is taken from its aim at its primary muzzle and its projectile is asked for, which the weapon
/// kind's shooting engine then spawns.
/// </summary>
internal sealed class WeaponInitEngine : INodeEngine<INode>
{
    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(NextWeaponToFireNode), typeof(LaserWeaponShootingNode), typeof(PlasmaWeaponShootingNode), typeof(NanoWeaponShootingNode),
                            typeof(AeroflakWeaponShootingNode), typeof(RocketLauncherShootingNode), typeof(RailWeaponShootingNode) };
    }

    public void Add(INode node)
    {
        var fireOrderNode = node as NextWeaponToFireNode;
        if (fireOrderNode != null)
            fireOrderNode.shootingComponent.shotIsGoingTobeFired.observers += OnShotGoingToBeFired;
        else
            _shootingNodes.Add(((WeaponShootingNode)node).ID, (WeaponShootingNode)node);
    }

    public void Remove(INode node)
    {
        var fireOrderNode = node as NextWeaponToFireNode;
        if (fireOrderNode != null)
            fireOrderNode.shootingComponent.shotIsGoingTobeFired.observers -= OnShotGoingToBeFired;
        else
            _shootingNodes.Remove(((WeaponShootingNode)node).ID);
    }

    void OnShotGoingToBeFired(IShootingComponent shooting, int weaponId)
    {
        WeaponShootingNode node;
        if (_shootingNodes.TryGetValue(weaponId, out node))
        {
            Vector3 muzzlePosition = WeaponAimHelper.GetPrimaryMuzzlePosition(node.muzzleFlashComponent);
            IProjectileCreationComponent projectileCreation = node.projectileCreationComponent;

            projectileCreation.launchDirection = WeaponAimHelper.GetAimDirection(muzzlePosition, node);
            projectileCreation.createProjectile.Dispatch(ref weaponId);
        }
    }

    readonly Dictionary<int, WeaponShootingNode> _shootingNodes = new Dictionary<int, WeaponShootingNode>();
}
