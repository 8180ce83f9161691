// Stand-in for the Photon .NET client: an operation a peer sends to the server; its parameters
// start as an empty table.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationRequest
    {
        public byte OperationCode;

        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }
}
