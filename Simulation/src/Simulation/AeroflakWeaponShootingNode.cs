/*
 * Extends the weapon shooting node with a flak projectile stats component.
 */
namespace Simulation
{
    public sealed class AeroflakWeaponShootingNode : WeaponShootingNode
    {
        public IAeroflakProjectileStatsComponent aeroflakProjectileStats;
    }
}
