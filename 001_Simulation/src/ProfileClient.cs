using ExitGames.Client.Photon;

/// <summary>
/// The web-services connection (profile, garage, inventory, shop operations) of the named player.
/// </summary>
internal sealed class ProfileClient : ConnectionProxy
{
    public ProfileClient(string userName) : base(userName, ConnectionProtocol.Tcp)
    {
    }

    protected override string GetEndpoint()
    {
        return "WebServices";
    }

    protected override string GetLobbyEndpoint()
    {
        return "WebServices";
    }

    protected override string GetAuthEndpoint()
    {
        return "WebServices";
    }

    protected override string GetGameId()
    {
        return "WebServices";
    }

    protected override int GetRequestQueueLimit()
    {
        return 100;
    }

    protected override int GetSendQueueLimit()
    {
        return 200;
    }

    protected override int GetConnectTimeoutMs()
    {
        return 30000;
    }

    protected override int GetReceiveQueueLimit()
    {
        return 200;
    }

    protected override int ConnectionDisconnectReason()
    {
        return 1;
    }

    protected override int GetInitialRetryCount()
    {
        return 0;
    }

    protected override byte GetChannelCount()
    {
        return 8;
    }

    protected override byte GetPriorityLevel()
    {
        return 50;
    }

    protected override int GetTimeoutMs()
    {
        return 10000;
    }

    protected override void HandleReady()
    {
        tryConnect();
    }
}
