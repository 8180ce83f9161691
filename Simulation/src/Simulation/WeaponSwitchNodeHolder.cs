/*
 * Defines a node that groups a weapon's subcategory, owner, active-state and crosshair-type
 * components, plus a Unity node holder for that node type.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public class WeaponSwitchNode : NodeWithID
    {
        public IWeaponSubCategoryComponent weaponSubCategoryComponent;
        public IWeaponOwnerComponent       weaponOwnerComponent;
        public IWeaponActiveComponent      weaponActiveComponent;
        public IWeaponCrosshairTypeComponent weaponCrosshairTypeComponent;
    }

    public sealed class WeaponSwitchNodeHolder : UnityNodeHolder<WeaponSwitchNode>
    {

    }
}
