/*
 * A WeaponRaycast subclass with no members of its own, so it behaves exactly as its base.
 */
using UnityEngine;

public sealed class AIWeaponRaycast: WeaponRaycast
{
}
