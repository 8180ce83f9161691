// Stand-in for the Photon .NET client: the connection changes a peer reports to its listener.
namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025,
        Exception = 1026,
        ExceptionOnConnect = 1023,
        TimeoutDisconnect = 1040,
        DisconnectByServer = 2041
    }
}
