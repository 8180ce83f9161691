using Simulation;
using UnityEngine;
using Utility;

/// <summary>
/// Picks the shot direction and adds random spread for weapons owned by the local player.
/// </summary>
internal static class WeaponAimHelper
{
  public static Vector3 GetAimDirection(Vector3 a, WeaponShootingNode b)
  {
    Vector3 vector3;
    // Locally owned weapons aim straight at the target point unless aim is moving fast or far off.
    // Remote human weapons use the synced direction. Everything else uses the barrel's forward
    // vector.
    if (!b.aimingComponent.changingAimQuickly && !b.aimingComponent.largeAimOffset && b.weaponOwner.weaponOwnedByMe)
      vector3 = (b.aimingComponent.targetPoint - a).normalized;
    else if (!b.weaponOwner.ownedByAi && !b.weaponOwner.weaponOwnedByMe)
      vector3 = b.aimingComponent.direction;
    else
      vector3 = b.weaponRotationTransforms.verticalTransform.forward;
    if (b.weaponOwner.weaponOwnedByMe)
      vector3 = WeaponAimHelper.ApplySpread(vector3, b.accuracyModifier.totalAccuracy);
    return vector3;
  }

  private static Vector3 ApplySpread(Vector3 a, float b)
  {
    float num1 = RandomSpread.NextRadius();
    float angle = RandomSpread.NextAngle();
    // The spread is tan(accuracy in degrees) times a random radius, applied along a perpendicular
    // spun by a random angle around the aim. For example, 1° of accuracy with radius 1 tilts the
    // aim by about 0.0175 before normalizing.
    float num2 = Mathf.Tan(b * ((float) System.Math.PI / 180f));
    Vector3 vector3 = WeaponAimHelper.GetPerpendicular(a);
    Vector3 normalized = (a + num2 * num1 * (Quaternion.AngleAxis(angle, a) * vector3)).normalized;
    return normalized;
  }

  private static Vector3 GetPerpendicular(Vector3 a)
  {
    Vector3 vector3 = Vector3.Cross(a, Vector3.up);
    // Near-vertical aim makes the cross product with up tiny, so forward is used instead to keep
    // the perpendicular well defined.
    if (vector3.sqrMagnitude < 0.1f)
      vector3 = Vector3.Cross(a, Vector3.forward);
    return vector3.normalized;
  }

  public static Vector3 GetPrimaryMuzzlePosition(IWeaponMuzzleFlash a)
  {
    // Index 0 needs at least one location and index 1 at least two. Fewer throws, because only
    // null is checked.
    if (a != null && a.muzzleFlashLocations != null)
      return a.muzzleFlashLocations[0].position;
    Console.LogException(new System.Exception("_defaultWeaponPrefab != null && _defaultWeaponPrefab.muzzleFlashLocations != null [UnitVehicleBase with ID "));
    return Vector3.zero;
  }

  public static Vector3 GetSecondaryMuzzlePosition(IWeaponMuzzleFlash a)
  {
    if (a != null && a.muzzleFlashLocations != null)
      return a.muzzleFlashLocations[1].position;
    Console.LogException(new System.Exception("_defaultWeaponPrefab != null && _defaultWeaponPrefab.muzzleFlashLocations != null [UnitVehicleBase with ID "));
    return Vector3.zero;
  }
}
