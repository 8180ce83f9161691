/*
 * Gives UnityNodeHolder the WeaponAimNode as its type parameter, for weapon aiming.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class WeaponAimNodeHolder : UnityNodeHolder<WeaponAimNode>
    {
    }
}
