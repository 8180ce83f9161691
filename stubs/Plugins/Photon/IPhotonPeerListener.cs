// Stand-in for the Photon .NET client: what a peer calls back, from inside PhotonPeer.Service().
namespace ExitGames.Client.Photon
{
    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }
}
