/*
 * A flak shell that carries its own copy of the firing weapon's proximity and blast settings.
 * SetProjectileParamaters copies the four values from the weapon node's stats component.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class AeroflakProjectileMonoBehaviour : BaseProjectileMonoBehaviour, IAeroflakProjectileStatsComponent
    {
        public float damageRadius { get; set; }
        public float explosionRadius { get; set; }
        public float groundClearance { get; set; }
        public int damageProximityHit { get; set; }

        internal void SetProjectileParamaters(AeroflakWeaponShootingNode weaponNode)
        {
            IAeroflakProjectileStatsComponent weaponComponent = weaponNode.aeroflakProjectileStats;

            damageRadius = weaponComponent.damageRadius;
            explosionRadius = weaponComponent.explosionRadius;
            groundClearance = weaponComponent.groundClearance;
            damageProximityHit = weaponComponent.damageProximityHit;
        }
    }
}
