// Stand-in for the Photon .NET client: the transport a peer asks for. Every peer of the stand-in
// talks TCP to the stand-in servers, whatever is asked.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }
}
