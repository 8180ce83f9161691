// Stand-in for Bolt: a script that hears Bolt's callbacks while it is enabled. The callbacks run
// on the main thread, from BoltNetwork's poll.
using UdpKit;
using UnityEngine;

namespace Bolt
{
    public abstract class GlobalEventListener : MonoBehaviour
    {
        protected void OnEnable()
        {
            BoltNetwork.Listen(this, true);
        }

        protected void OnDisable()
        {
            BoltNetwork.Listen(this, false);
        }

        public virtual void BoltStartBegin()
        {
        }

        public virtual void BoltStartDone()
        {
        }

        public virtual void BoltShutdownBegin(AddCallback registerDoneCallback)
        {
        }

        public virtual void Connected(BoltConnection connection)
        {
        }

        public virtual void Disconnected(BoltConnection connection)
        {
        }

        public virtual void ConnectFailed(UdpEndPoint endpoint, IProtocolToken token)
        {
        }

        public virtual void StreamDataReceived(BoltConnection connection, UdpStreamData data)
        {
        }
    }
}
