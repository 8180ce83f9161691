/*
 * The components of one plasma shell in flight, with its weapon's owner and explosion stats.
 */
namespace Simulation
{
    public sealed class PlasmaProjectileNode : Svelto.ES.NodeWithID
    {
        public ITransformComponent transformComponent;
        public IProjectileMovementStatsComponent projectileMovementStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IProjectileOwnerComponent projectileOwnerComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IProjectileTimeComponent projectileTimeComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public IProjectileAliveComponent projectileAliveComponent;
        public IPlasmaProjectileStatsComponent plasmaProjectileComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
