/*
 * A module's components with the profile of the player who owns it.
 */
namespace Simulation
{
    internal sealed class ModuleNode : Svelto.ES.NodeWithID
    {
        public IPlayerProfile playerProfile;
    }
}
