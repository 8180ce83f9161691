/*
 * Extends WeaponShootingNode with the rocket projectile stats, so shooting code can read the
 * damage and homing values.
 */
using Svelto.ES;
using Svelto.Tasks.Unity;
using UnityEngine;

namespace Simulation
{
    public sealed class RocketLauncherShootingNode:WeaponShootingNode
    {
        public IRocketLauncherProjectileStatsComponent rocketLauncherProjectileStats;
    }

}
