/*
 * The local player's WeaponRaycast, added to the player's machine by the machine builder; like
 * AIWeaponRaycast it behaves exactly as its base.
 */
using UnityEngine;

public sealed class PlayerWeaponRaycast : WeaponRaycast
{
}
