/*
 * The components a weapon that shoots exposes to the shooting engines: owner, aim, accuracy, the transforms it turns, and its hit signals.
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
    }
}
