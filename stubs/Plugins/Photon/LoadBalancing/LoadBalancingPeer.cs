// Stand-in for the Photon load-balancing client: a peer with the room operation the game calls.
// The stand-in servers answer JoinOrCreateRoomCode with a response of the same code.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class LoadBalancingPeer : PhotonPeer
    {
        public const byte JoinOrCreateRoomCode = 226;
        public const byte RoomNameParameter = 255;
        public const byte ActorNumberParameter = 254;

        public LoadBalancingPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType)
        {
        }

        /// <summary>
        /// Asks to join the named room, or to create it when it does not exist yet.
        /// </summary>
        public virtual bool OpJoinOrCreateRoom(string roomName, int actorNumber, RoomOptions roomOptions)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[RoomNameParameter] = roomName;
            if (actorNumber > 0)
            {
                parameters[ActorNumberParameter] = actorNumber;
            }
            return OpCustom(JoinOrCreateRoomCode, parameters, true);
        }
    }
}
