/// <summary>
/// Builds the lobby object from one looked-up resource name through GameObjectFactory.
/// </summary>
internal sealed class ScreenBuildCommand : LobbyScreenController
{
    public override void BuildLobbyObject()
    {
        GameObjectFactory.Build(ResourceStrings.Lookup(-700158461));
    }
}
