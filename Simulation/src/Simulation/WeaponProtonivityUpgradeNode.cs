/*
 * Groups a weapon's owner and projectile damage stats for the Protonivity upgrade.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponProtonivityUpgradeNode : NodeWithID
    {
        public IWeaponOwnerComponent ownerComponent;
        public IProjectileDamageStatsComponent damageStats;
    }

    public sealed class WeaponProtonivityUpgradeNodeHolder : UnityNodeHolder<WeaponProtonivityUpgradeNode> {}
}
