/// <summary>
/// The stats of one weapon sub-category as the server sends them: damage and how it spreads,
/// projectile speed and range, accuracy and how it worsens and recovers, per-weapon figures
/// (plasma, rocket, aeroflak, tesla) and module figures (cloak, shield, teleport). The
/// constructor takes the server's values in their fixed order; the client reads no value from
/// four of them.
/// </summary>
internal sealed class WeaponStatsData
{
    public int damageInflicted;
    public float damageRatioPassedToChassis;
    public float damageRatioConducted;
    public float protoniumDamageScale;
    public float shieldDamageScale;
    public float projectileSpeed;
    public float projectileRange;
    public float baseInaccuracy;
    public float movementInaccuracy;
    public float movementMaxThresholdSpeed;
    public float movementInaccuracyDecayTime;
    public float movementInaccuracyRecoveryTime;
    public float repeatFireInaccuracyTotalDegrees;
    public float repeatFireInaccuracyDecayTime;
    public float repeatFireInaccuracyRecoveryTime;
    public float fireInstantAccuracyDecayDegrees;
    public float accuracyDecayTime;
    public float accuracyNonRecoverTime;
    public float gunRotationThresholdSlow;
    public float slowRotationInaccuracyDecayTime;
    public float quickRotationInaccuracyDecayTime;
    public float damageRadius;
    public float edgeDamage;
    public float plasmaTimeToFullDamage;
    public float plasmaStartingRadiusScale;
    public float centerDamage;
    public float aeroflakDamageRadius;
    public float aeroflakExplosionRadius;
    public float aeroflakGroundClearance;
    public int aeroflakProximityDamage;
    public float lockTime;
    public float fullLockReleaseTime;
    public float changeLockTime;
    public float cooldownBetweenShots;
    public float[] groupFireScales;
    public float initialRotationSpeed;
    public float maxRotationSpeed;
    public float rotationAcceleration;
    public float teslaDamage;
    public float teslaCharges;
    public float manaCost;
    public float moduleRange;
    public float shieldLifetime;
    public float teleportTime;
    public float cameraDelay;
    public float cameraTime;
    public float toInvisibleDuration;
    public float toVisibleDuration;

    public WeaponStatsData(int damageInflicted, float damageRatioPassedToChassis, float damageRatioConducted, float protoniumDamageScale, float shieldDamageScale, float projectileSpeed, float projectileRange, float baseInaccuracy, float movementInaccuracy, float movementMaxThresholdSpeed, float movementInaccuracyDecayTime, float movementInaccuracyRecoveryTime, float repeatFireInaccuracyTotalDegrees, float repeatFireInaccuracyDecayTime, float repeatFireInaccuracyRecoveryTime, float fireInstantAccuracyDecayDegrees, float accuracyDecayTime, float accuracyNonRecoverTime, float gunRotationThresholdSlow, float slowRotationInaccuracyDecayTime, float quickRotationInaccuracyDecayTime, float damageRadius, float edgeDamage, float plasmaTimeToFullDamage, float plasmaStartingRadiusScale, float centerDamage, float aeroflakDamageRadius, float aeroflakExplosionRadius, float aeroflakGroundClearance, float unused30, int aeroflakProximityDamage, float lockTime, float fullLockReleaseTime, float changeLockTime, float cooldownBetweenShots, float[] groupFireScales, float initialRotationSpeed, float maxRotationSpeed, float rotationAcceleration, float teslaDamage, float teslaCharges, float manaCost, float moduleRange, float shieldLifetime, float teleportTime, float cameraDelay, float cameraTime, float toInvisibleDuration, float toVisibleDuration, float unused50, float unused51, float unused52)
    {
        this.damageInflicted = damageInflicted;
        this.damageRatioPassedToChassis = damageRatioPassedToChassis;
        this.damageRatioConducted = damageRatioConducted;
        this.protoniumDamageScale = protoniumDamageScale;
        this.shieldDamageScale = shieldDamageScale;
        this.projectileSpeed = projectileSpeed;
        this.projectileRange = projectileRange;
        this.baseInaccuracy = baseInaccuracy;
        this.movementInaccuracy = movementInaccuracy;
        this.movementMaxThresholdSpeed = movementMaxThresholdSpeed;
        this.movementInaccuracyDecayTime = movementInaccuracyDecayTime;
        this.movementInaccuracyRecoveryTime = movementInaccuracyRecoveryTime;
        this.repeatFireInaccuracyTotalDegrees = repeatFireInaccuracyTotalDegrees;
        this.repeatFireInaccuracyDecayTime = repeatFireInaccuracyDecayTime;
        this.repeatFireInaccuracyRecoveryTime = repeatFireInaccuracyRecoveryTime;
        this.fireInstantAccuracyDecayDegrees = fireInstantAccuracyDecayDegrees;
        this.accuracyDecayTime = accuracyDecayTime;
        this.accuracyNonRecoverTime = accuracyNonRecoverTime;
        this.gunRotationThresholdSlow = gunRotationThresholdSlow;
        this.slowRotationInaccuracyDecayTime = slowRotationInaccuracyDecayTime;
        this.quickRotationInaccuracyDecayTime = quickRotationInaccuracyDecayTime;
        this.damageRadius = damageRadius;
        this.edgeDamage = edgeDamage;
        this.plasmaTimeToFullDamage = plasmaTimeToFullDamage;
        this.plasmaStartingRadiusScale = plasmaStartingRadiusScale;
        this.centerDamage = centerDamage;
        this.aeroflakDamageRadius = aeroflakDamageRadius;
        this.aeroflakExplosionRadius = aeroflakExplosionRadius;
        this.aeroflakGroundClearance = aeroflakGroundClearance;
        this.aeroflakProximityDamage = aeroflakProximityDamage;
        this.lockTime = lockTime;
        this.fullLockReleaseTime = fullLockReleaseTime;
        this.changeLockTime = changeLockTime;
        this.cooldownBetweenShots = cooldownBetweenShots;
        this.groupFireScales = groupFireScales;
        this.initialRotationSpeed = initialRotationSpeed;
        this.maxRotationSpeed = maxRotationSpeed;
        this.rotationAcceleration = rotationAcceleration;
        this.teslaDamage = teslaDamage;
        this.teslaCharges = teslaCharges;
        this.manaCost = manaCost;
        this.moduleRange = moduleRange;
        this.shieldLifetime = shieldLifetime;
        this.teleportTime = teleportTime;
        this.cameraDelay = cameraDelay;
        this.cameraTime = cameraTime;
        this.toInvisibleDuration = toInvisibleDuration;
        this.toVisibleDuration = toVisibleDuration;
    }
}
