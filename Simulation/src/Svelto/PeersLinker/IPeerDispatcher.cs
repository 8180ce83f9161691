/*
 * Defines a peer that exposes a notify event of type PeersLinker.NotificationDelegate.
 */
namespace Svelto.PeersLinker
{
    public interface IPeerDispatcher: IPeer
    {
        event PeersLinker.NotificationDelegate notify;
    }
}
