/*
 * Supplies a weapon's projectile prefabs, one for the own side and one for enemies, as set in the
 * Unity inspector.
 */
using UnityEngine;

namespace Simulation
{
    public sealed class WeaponProjectileMonoBehaviour : MonoBehaviour, IWeaponProjectilePrefabComponent
    {
        public GameObject projectilePrefab;
        public GameObject projectilePrefabEnemy;

        /// <summary>
        /// The explicit interface members expose the inspector fields as read-only values.
        /// </summary>
        GameObject IWeaponProjectilePrefabComponent.projectilePrefab { get { return projectilePrefab; } }
        GameObject IWeaponProjectilePrefabComponent.projectilePrefabEnemy { get { return projectilePrefabEnemy; } }
        

        void Awake ()
        {
           
        }
    }
}
