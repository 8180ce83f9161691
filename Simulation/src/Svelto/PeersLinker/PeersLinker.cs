/*
 * Links the peers introduced to it: every notification type a dispatcher peer can raise runs the
 * command that each listener peer gives for that type. The per-peer work is the game's
 * PeerCommandRouter.
 */
using System.Collections.Generic;

namespace Svelto.PeersLinker
{
    public class PeersLinker
    {
        public delegate void NotificationDelegate(object sender, object[] args);

        public void Introduce(IPeer peer)
        {
            var router = new PeerCommandRouter(peer);

            if (peer is IPeerDispatcher)
            {
                foreach (var listener in _listeners)
                    router.RegisterDispatchedCommands(listener);

                _dispatchers.Add(router);
            }

            if (peer is IPeerListener)
            {
                foreach (var dispatcher in _dispatchers)
                    if (dispatcher != router)
                        dispatcher.RegisterDispatchedCommands(router);

                _listeners.Add(router);
            }
        }

        readonly List<PeerCommandRouter> _dispatchers = new List<PeerCommandRouter>();
        readonly List<PeerCommandRouter> _listeners = new List<PeerCommandRouter>();
    }
}
