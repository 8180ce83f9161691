/*
 * Declares a UnityNodeHolder for ShootingAfterEffectsNode and adds nothing to it.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class ShootingAfterEffectsNodeHolder : UnityNodeHolder<ShootingAfterEffectsNode> { }
}
