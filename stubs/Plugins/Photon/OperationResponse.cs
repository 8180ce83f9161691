// Stand-in for the Photon .NET client: the server's answer to an operation.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
        public byte OperationCode;

        public short ReturnCode;

        public string DebugMessage;

        public Dictionary<byte, object> Parameters;
    }
}
