/*
 * A plasma projectile that carries its own copy of the firing weapon's blast settings.
 * SetProjectileParamaters copies all five values from the weapon node's stats component, then
 * tilts the projectile's local rotation.
 */
using Svelto.Interface.FX;
using UnityEngine;

namespace Simulation
{
    public sealed class PlasmaProjectileMonoBehaviour : BaseProjectileMonoBehaviour, IPlasmaProjectileStatsComponent
    {
        /// <summary>
        /// The stats are explicit interface members, so they can be reached only through
        /// IPlasmaProjectileStatsComponent, which is why SetProjectileParamaters first casts this
        /// to it.
        /// </summary>
        float IPlasmaProjectileStatsComponent.explosionRadius
        {
            get { return _explosionRadius; }
            set { _explosionRadius = value; }
        }

        float IPlasmaProjectileStatsComponent.damageAtEdge
        {
            get { return _damageAtEdge; }
            set { _damageAtEdge = value; }
        }

        float IPlasmaProjectileStatsComponent.timeToFullDamage
        {
            get { return _timeToFullDamage; }
            set { _timeToFullDamage = value; }
        }

        float IPlasmaProjectileStatsComponent.startingRadiusScale
        {
            get { return _startingRadiusScale; }
            set { _startingRadiusScale = value; }
        }

        float IPlasmaProjectileStatsComponent.currentExplosionRadius
        {
            get { return _currentExplosionRadius; }
            set { _currentExplosionRadius = value; }
        }

        internal void SetProjectileParamaters(PlasmaWeaponShootingNode weaponNode)
        {
            IPlasmaProjectileStatsComponent projectileComponent = this;

            IPlasmaProjectileStatsComponent weaponComponent = weaponNode.plasmaProjectileStats;

            projectileComponent.explosionRadius = weaponComponent.explosionRadius;

            projectileComponent.damageAtEdge = weaponComponent.damageAtEdge;

            projectileComponent.timeToFullDamage = weaponComponent.timeToFullDamage;

            projectileComponent.startingRadiusScale = weaponComponent.startingRadiusScale;

            // currentExplosionRadius is copied as well, so the projectile starts from whatever
            // value the weapon's component holds at firing time.
            projectileComponent.currentExplosionRadius = weaponComponent.currentExplosionRadius;

            Vector3 eulerAngles = transform.localRotation.eulerAngles;

            //adjust by 90 degrees on the x-axis
            eulerAngles.x += 90f;

            // Each call adds another 90 degrees on x to the current local rotation. For example,
            // local angles (0, 45, 0) become (90, 45, 0).
            transform.localRotation = Quaternion.Euler(eulerAngles);
        }

        float _explosionRadius;

        float _damageAtEdge;

        float _timeToFullDamage;

        float _startingRadiusScale;

        float _currentExplosionRadius;
    }
}
