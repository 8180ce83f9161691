/*
 * Bundles a machine's input, root and owner components under one node id.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class MachineInputNode : NodeWithID
    {
        public IMachineInputComponent machineInput;
        public IMachineRootComponent machineRootObj;
        public IMachineOwnerComponent machineOwner;
    }
}
