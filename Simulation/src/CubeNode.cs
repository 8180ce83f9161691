/*
 * Groups a node's power module owner, enabled and cube hash code components.
 */
using Simulation;
using Svelto.ES;

internal sealed class CubeNode: NodeWithID
{
    public IPowerModuleOwnerComponent PowerModuleOwner;
    public IEnabledComponent Enabled;
    public ICubeHashCodeComponent CubeHashCode;
}
