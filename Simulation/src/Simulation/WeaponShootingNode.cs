/*
 * The components a weapon that shoots exposes to the shooting engines: owner, aim, accuracy, the
 * transforms it turns, its hit signals, what a shot creates and sets off, and its projectiles'
 * damage, range and speed.
 */
namespace Simulation
{
    public class WeaponShootingNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent weaponOwner;
        public IAimingVariablesComponent aimingComponent;
        public IWeaponAccuracyModifierComponent accuracyModifier;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
        public IHitSomethingComponent hitSomethingComponent;
        public IWeaponProjectilePrefabComponent projectilePrefabComponent;
        public IWeaponMuzzleFlash muzzleFlashComponent;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IProjectileCreationComponent projectileCreationComponent;
        public IPlayAfterEffectsComponent afterEffectsComponent;
        public IProjectileDamageStatsComponent projectileDamageStats;
        public IProjectileRangeComponent projectileRangeStats;
        public IProjectileSpeedStatsComponent projectileSpeedStats;
    }
}
