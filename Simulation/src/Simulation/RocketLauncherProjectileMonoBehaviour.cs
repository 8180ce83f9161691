/*
 * A rocket that carries its own copy of the firing launcher's blast and homing settings, and the
 * target it was locked on when fired (none when the lock was not acquired).
 */
using UnityEngine;

namespace Simulation
{
    public sealed class RocketLauncherProjectileMonoBehaviour : BaseProjectileMonoBehaviour, IRocketLauncherProjectileStatsComponent,
        ILockOnTargetComponent
    {
        public float centerDamage { get; set; }
        public float edgeDamage { get; set; }
        public float damageRadius { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxRotationAccelerationRad { get; set; }
        public float maxRotationSpeedRad { get; set; }
        public float initialRotationSpeedRad { get; set; }

        public int targetPlayerId { get; private set; }
        public int targetMachineId { get; private set; }
        public bool hasAcquiredLock { get; set; }
        public Transform targetTransform { get; private set; }

        internal void SetProjectileParamaters(RocketLauncherShootingNode weaponNode, LockOnData lockOnData, Transform target)
        {
            IRocketLauncherProjectileStatsComponent weaponComponent = weaponNode.rocketLauncherProjectileStats;

            centerDamage = weaponComponent.centerDamage;
            edgeDamage = weaponComponent.edgeDamage;
            damageRadius = weaponComponent.damageRadius;
            angularVelocity = weaponComponent.angularVelocity;
            maxRotationAccelerationRad = weaponComponent.maxRotationAccelerationRad;
            maxRotationSpeedRad = weaponComponent.maxRotationSpeedRad;
            initialRotationSpeedRad = weaponComponent.initialRotationSpeedRad;

            targetPlayerId = lockOnData.targetPlayerId;
            targetMachineId = lockOnData.targetMachineId;
            hasAcquiredLock = lockOnData.hasAcquiredLock;
            targetTransform = target;
        }
    }
}
