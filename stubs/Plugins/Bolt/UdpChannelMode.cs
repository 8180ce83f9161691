// Stand-in for UdpKit: whether a stream channel's data must arrive. The stand-in's loopback TCP
// delivers both kinds.
namespace UdpKit
{
    public enum UdpChannelMode
    {
        Unreliable,
        Reliable
    }
}
