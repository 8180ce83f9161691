// Stand-in for the Photon load-balancing client: the options of a room to create. The game sets
// none of them.
namespace ExitGames.Client.Photon.LoadBalancing
{
    public class RoomOptions
    {
    }
}
