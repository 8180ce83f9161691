// Stand-in for UdpKit: an address and port.
namespace UdpKit
{
    public struct UdpEndPoint
    {
        public readonly string Address;

        public readonly ushort Port;

        public UdpEndPoint(string address, ushort port)
        {
            Address = address;
            Port = port;
        }

        /// <summary>
        /// Reads "address:port".
        /// </summary>
        public static UdpEndPoint Parse(string endpoint)
        {
            int colon = endpoint.LastIndexOf(':');
            return new UdpEndPoint(endpoint.Substring(0, colon), ushort.Parse(endpoint.Substring(colon + 1)));
        }

        public override string ToString()
        {
            return Address + ":" + Port;
        }
    }
}
