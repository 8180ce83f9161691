/*
 * Groups a weapon's owner and projectile damage stats so damage buffs can find the weapon and
 * change its damage.
 */
using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Node for damage buffs
    /// </summary>
    public sealed class WeaponDamageBuffNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IProjectileDamageStatsComponent damageStats;
    }

    public sealed class WeaponDamageBuffNodeHolder : UnityNodeHolder<WeaponDamageBuffNode> {}
}
