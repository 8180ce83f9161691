// Stand-in for UdpKit: bytes that arrived on a stream channel.
namespace UdpKit
{
    public class UdpStreamData
    {
        public UdpChannelName Channel;

        public byte[] Data;
    }
}
