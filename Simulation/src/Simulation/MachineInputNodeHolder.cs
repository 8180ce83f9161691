/*
 * Sealed holder typed to MachineInputNode, with no members.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class MachineInputNodeHolder : UnityNodeHolder<MachineInputNode>
    {
    }
}
