/*
 * Declares a scene holder type bound to AeroflakWeaponShootingNode through UnityNodeHolder.
 */
using Svelto.ES;

namespace Simulation
{
public sealed class AeroflakWeaponShootingNodeHolder : UnityNodeHolder<AeroflakWeaponShootingNode>
        {
        }
    }
