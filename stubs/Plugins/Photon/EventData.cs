// Stand-in for the Photon .NET client: an event the server pushes to a peer.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;

        public Dictionary<byte, object> Parameters;
    }
}
