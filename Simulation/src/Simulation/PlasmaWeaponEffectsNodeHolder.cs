/*
 * A Unity holder for a PlasmaWeaponEffectsNode, adding nothing to Svelto's UnityNodeHolder.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public sealed class PlasmaWeaponEffectsNodeHolder : UnityNodeHolder<PlasmaWeaponEffectsNode>
    {
    }
}
