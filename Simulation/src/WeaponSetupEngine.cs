using Simulation;
using Svelto.ES;
using Svelto.IoC;
using System;

/// <summary>
/// Warms the projectile pools for each shooting weapon as it is added, with the prefab its owner's
/// side uses, so the first shots need not build projectiles.
/// </summary>
internal sealed class WeaponSetupEngine : INodeEngine<INode>
{
    [Inject]
    internal ProjectileSpawner Factory { private get; set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserWeaponShootingNode), typeof(PlasmaWeaponShootingNode), typeof(AeroflakWeaponShootingNode),
                            typeof(RocketLauncherShootingNode), typeof(NanoWeaponShootingNode), typeof(RailWeaponShootingNode) };
    }

    public void Add(INode node)
    {
        var shootingNode = (WeaponShootingNode)node;
        var prefabs = shootingNode.projectilePrefabComponent;

        Factory.PreallocateWeapon(shootingNode.weaponOwner.isEnemy ? prefabs.projectilePrefabEnemy : prefabs.projectilePrefab,
                                  shootingNode.weaponSubcategory.weaponSubCategory.weaponCategory);
    }

    public void Remove(INode node)
    {
    }
}
