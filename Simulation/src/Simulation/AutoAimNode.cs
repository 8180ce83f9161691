/*
 * Bundles, under a node ID, the per-weapon components auto-aim logic reads: the weapon's
 * placement, its owner, its reach and its aiming settings.
 */
#region using directives

using Svelto.ES;

#endregion

namespace Simulation
{
    public sealed class AutoAimNode : NodeWithID
    {
        public ITransformComponent transformComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponMuzzleFlash muzzleComponent;
        public IProjectileRangeComponent weaponRangeComponent;
        public IAimingVariablesComponent weaponAimingComponent;
        public IWeaponSubCategoryComponent weaponSubCategoryComponent;
    }
}
