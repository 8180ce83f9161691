/*
 * Groups the components fire timing needs: the timing itself, subcategory, owner, firing cost,
 * health status and cooldown.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponFireTimingNode : NodeWithID
    {
        public IFireTimingComponent fireTiming;
        public IWeaponSubCategoryComponent weaponSubcategory;
        public IWeaponOwnerComponent weaponOwner;
        public IWeaponFireCostComponent weaponFireCostComponent;
        public IWeaponHealthStatusComponent healthStatusComponent;
        public IWeaponCooldownComponent weaponCooldownComponent;
    }

    /// <summary>
    /// Gives UnityNodeHolder the fire timing node as its type parameter.
    /// </summary>
    public sealed class WeaponFireTimingNodeHolder : UnityNodeHolder<WeaponFireTimingNode> {}
}
