/// <summary>
/// The web-services connection (profile, garage, inventory, shop operations) of the named player:
/// the game-services connection with its settings, to the web-services application.
/// </summary>
internal sealed class ProfileClient : GameServerConnection2
{
    public ProfileClient(string userName) : base(userName)
    {
    }

    protected override string GetEndpoint()
    {
        return "WebServices";
    }
}
