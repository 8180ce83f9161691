/*
 * The local machine's power bar, the store weapons and modules draw their firing power from.
 */
namespace Simulation
{
    public sealed class PowerBarNode : Svelto.ES.NodeWithID
    {
        public IPowerBarDataComponent powerBarDataComponent;
    }
}
