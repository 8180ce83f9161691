/*
 * What aims a weapon: its owner, its aim state and the transforms it turns.
 */
namespace Simulation
{
    public sealed class WeaponAimNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent weaponOwner;
        public IAimingVariablesComponent aimingComponent;
        public IWeaponRotatationTransformsComponent weaponRotationTransforms;
    }
}
