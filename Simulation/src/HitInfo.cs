using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// What a shot hit, as its hit signals carry it: the kind of target, the weapon, where and how it
    /// struck, and who the shooter and the target are to the local player.
    /// </summary>
    public struct HitInfo
    {
        public TargetType targetType;
        public WeaponSubCategory weaponSubCategory;
        public bool isEnemy;
        public bool hit;
        public bool hitSelf;
        public bool hitAlly;
        public Vector3 hitPos;
        public Quaternion rotation;
        public Vector3 normal;
        public bool hitElectroplate;
        public bool targetIsMe;
        public bool shooterIsMe;
        public bool targetIsEnemy;
        public Rigidbody target;
        public int senderId;

        public HitInfo(TargetType targetType, WeaponSubCategory weaponSubCategory, bool isEnemy, bool hit, bool hitSelf, Vector3 hitPos, Quaternion rotation, Vector3 normal, bool hitElectroplate, bool targetIsMe, bool shooterIsMe, bool targetIsEnemy, Rigidbody target) : this()
        {
            this.targetType = targetType;
            this.weaponSubCategory = weaponSubCategory;
            this.isEnemy = isEnemy;
            this.hit = hit;
            this.hitSelf = hitSelf;
            this.hitPos = hitPos;
            this.rotation = rotation;
            this.normal = normal;
            this.hitElectroplate = hitElectroplate;
            this.targetIsMe = targetIsMe;
            this.shooterIsMe = shooterIsMe;
            this.targetIsEnemy = targetIsEnemy;
            this.target = target;
        }

        /// <summary>
        /// A hit with the id of the weapon that sent it.
        /// </summary>
        public HitInfo(int senderId, TargetType targetType, WeaponSubCategory weaponSubCategory, bool isEnemy, bool hit, bool hitSelf, Vector3 hitPos, Quaternion rotation, Vector3 normal, bool hitElectroplate, bool targetIsMe, bool shooterIsMe, bool targetIsEnemy, Rigidbody target)
            : this(targetType, weaponSubCategory, isEnemy, hit, hitSelf, hitPos, rotation, normal, hitElectroplate, targetIsMe, shooterIsMe, targetIsEnemy, target)
        {
            this.senderId = senderId;
        }

        /// <summary>
        /// A hit on the environment, known only by its shooter and where it struck.
        /// </summary>
        public HitInfo(int senderId, Vector3 hitPos, Quaternion rotation, Vector3 normal) : this()
        {
            this.senderId = senderId;
            this.hitPos = hitPos;
            this.rotation = rotation;
            this.normal = normal;
        }
    }
}
