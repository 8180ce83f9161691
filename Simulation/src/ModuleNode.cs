/*
 * A module's components with the profile of the player who owns it.
 */
internal sealed class ModuleNode : Svelto.ES.NodeWithID
{
    public IPlayerProfile playerProfile;
}
