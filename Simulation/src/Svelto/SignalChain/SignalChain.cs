/*
 * Hands a message to the IChainListener components from a root transform: Send to those on the
 * root itself, Broadcast to those on the root and its active children, DeepBroadcast to those on
 * the root and all its children, inactive ones included.
 */
using UnityEngine;

namespace Svelto.SignalChain
{
    public class SignalChain
    {
        public SignalChain(Transform root)
        {
            _root = root;
        }

        public void Send<T>(T message)
        {
            Notify(_root.GetComponents<MonoBehaviour>(), message);
        }

        public void Broadcast<T>(T message)
        {
            Notify(_root.GetComponentsInChildren<MonoBehaviour>(), message);
        }

        public void DeepBroadcast<T>(T message)
        {
            Notify(_root.GetComponentsInChildren<MonoBehaviour>(true), message);
        }

        static void Notify(MonoBehaviour[] behaviours, object message)
        {
            foreach (var behaviour in behaviours)
            {
                var listener = behaviour as IChainListener;

                if (listener != null)
                    listener.Listen(message);
            }
        }

        readonly Transform _root;
    }
}
