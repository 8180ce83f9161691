/*
 * Groups a weapon's owner, health status and subcategory for the logic that handles damaged and
 * destroyed weapons.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponDestructionNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponHealthStatusComponent HealthStatusComponent;
        public IWeaponSubCategoryComponent weaponSubCategory;
    }

    public sealed class WeaponDestructionNodeHolder : UnityNodeHolder<WeaponDestructionNode> {}
}
