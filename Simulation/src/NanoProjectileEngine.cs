using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns nano projectiles (from the laser pool) and plays their recoil, camera shake, muzzle
/// flash and sound when a tracked nano weapon creates one. Their flight and hits are the
/// projectile engines'.
/// </summary>
internal sealed class NanoProjectileEngine : INodeEngine<INode>, ITickableBase
{
    [Svelto.IoC.Inject]
    internal ProjectileSpawner Factory { private get; set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(NanoWeaponShootingNode) };
    }

    public void Add(INode node)
    {
        var shootingNode = (NanoWeaponShootingNode)node;
        shootingNode.projectileCreationComponent.createProjectile.observers += OnCreateProjectile;
        _nodes.Add(shootingNode.ID, shootingNode);
    }

    public void Remove(INode node)
    {
        var shootingNode = (NanoWeaponShootingNode)node;
        shootingNode.projectileCreationComponent.createProjectile.observers -= OnCreateProjectile;
        _nodes.Remove(shootingNode.ID);
    }

    void OnCreateProjectile(IProjectileCreationComponent projectileCreator, int weaponId)
    {
        NanoWeaponShootingNode node;
        if (_nodes.TryGetValue(weaponId, out node))
        {
            Vector3 origin = WeaponAimHelper.GetPrimaryMuzzlePosition(node.muzzleFlashComponent);
            Vector3 direction = projectileCreator.launchDirection;

            Factory.FireNano(node, ref origin, ref direction);

            node.afterEffectsComponent.applyRecoil.Dispatch(ref weaponId);
            node.afterEffectsComponent.applyCamShake.Dispatch(ref weaponId);
            node.afterEffectsComponent.playMuzzleFlash.Dispatch(ref weaponId);
            node.afterEffectsComponent.playFiringSound.Dispatch(ref weaponId);
        }
    }

    readonly Dictionary<int, NanoWeaponShootingNode> _nodes = new Dictionary<int, NanoWeaponShootingNode>();
}
