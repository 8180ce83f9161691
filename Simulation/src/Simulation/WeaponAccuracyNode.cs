/*
 * Groups the category, accuracy, movement, transform, aiming, shooting and owner components that
 * weapon accuracy logic reads for one weapon entity.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponAccuracyNode : NodeWithID
    {
        public IWeaponSubCategoryComponent weaponSubCategory;
        public IWeaponCategoryComponent weaponCategory;
        public IWeaponAccuracyStatsComponent weaponAccuracyStats;
        public IWeaponAccuracyModifierComponent weaponAccuracyModifier;
        public IWeaponMovementComponent weaponMovement;
        public ITransformComponent transformComponent;
        public IAimingVariablesComponent aimingComponent;
        public IShootingComponent shootingComponent;
        public IWeaponOwnerComponent ownerComponent;
    }

    /// <summary>
    /// Gives UnityNodeHolder the accuracy node as its type parameter.
    /// </summary>
    public sealed class WeaponAccuracyNodeHolder : UnityNodeHolder<WeaponAccuracyNode> { }
}
