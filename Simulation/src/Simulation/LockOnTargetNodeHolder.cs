/*
 * Holder typed to LockOnTargetNode, adding no members of its own.
 */
using Svelto.ES;

namespace Simulation
{
    public class LockOnTargetNodeHolder : UnityNodeHolder<LockOnTargetNode>
    {
    }
}
