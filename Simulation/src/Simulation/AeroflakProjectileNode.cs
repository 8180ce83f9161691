/*
 * The components of one aeroflak shell in flight, with its proximity and explosion stats.
 */
namespace Simulation
{
    public sealed class AeroflakProjectileNode : Svelto.ES.NodeWithID
    {
        public ITransformComponent transformComponent;
        public IProjectileMovementStatsComponent projectileMovementStats;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IProjectileOwnerComponent projectileOwnerComponent;
        public IProjectileTimeComponent projectileTimeComponent;
        public IProjectileRangeComponent projectileRangeComponent;
        public IProjectileAliveComponent projectileAliveComponent;
        public IAeroflakProjectileStatsComponent aeroflakProjectileStats;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IHitSomethingComponent hitSomethingComponent;
    }
}
