/*
 * Groups a weapon's damage stats, owner and category for overclocking logic.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public sealed class WeaponOverclockNode : NodeWithID
    {
        public IProjectileDamageStatsComponent damageComponent;
        public IWeaponOwnerComponent ownerComponent;
        public IWeaponCategoryComponent categoryComponent;
    }

    public sealed class WeaponOverclockNodeHolder : UnityNodeHolder<WeaponOverclockNode> { }
}
