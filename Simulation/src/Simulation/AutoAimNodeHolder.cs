/*
 * Declares a scene holder type bound to AutoAimNode through UnityNodeHolder.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class AutoAimNodeHolder : UnityNodeHolder<AutoAimNode>
    {
    }
}
