/*
 * Groups the components that one rocket projectile entity exposes to Svelto.ES engines: transform,
 * movement and damage stats, owner, time, range, alive state, homing stats, hit events, lock-on
 * target, weapon id and subcategory.
 */
namespace Simulation
{
    public sealed class RocketLauncherProjectileNode:Svelto.ES.NodeWithID
    {
        public ITransformComponent transformComponent;
        public IProjectileMovementStatsComponent projectileMovementStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IProjectileOwnerComponent projectileOwnerComponent;
        public IProjectileTimeComponent projectileTimeComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public IProjectileAliveComponent projectileAliveComponent;
        public IRocketLauncherProjectileStatsComponent rocketLauncherProjectileStats;
        public IHitSomethingComponent hitSomethingComponent;
        public ILockOnTargetComponent lockOnComponent;
        public IWeaponIdComponent weaponIdComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
    }

}
