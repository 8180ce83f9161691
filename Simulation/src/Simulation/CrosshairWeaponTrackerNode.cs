/*
 * What the crosshair follows of a weapon: its owner, sub-category and accuracy.
 */
namespace Simulation
{
    public sealed class CrosshairWeaponTrackerNode : Svelto.ES.NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponSubCategoryComponent subcategoryComponent;
        public IWeaponAccuracyModifierComponent accuracyModifierComponent;
    }
}
