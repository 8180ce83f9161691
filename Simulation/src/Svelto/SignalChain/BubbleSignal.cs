/*
 * Walks up the parents of a transform to the first object holding a component of type T, and
 * hands a message to the listeners there: Dispatch broadcasts under it, TargetedDispatch sends to
 * that object only, DeepDispatch broadcasts under it to inactive children as well. Dispatch
 * without a message sends the type U itself. Nothing happens when no parent holds a T.
 */
using UnityEngine;

namespace Svelto.SignalChain
{
    public class BubbleSignal<T>
    {
        public BubbleSignal(Transform from)
        {
            _from = from;
        }

        public void Dispatch<U>()
        {
            Dispatch(typeof(U));
        }

        public void Dispatch<U>(U message)
        {
            var root = FindRoot();
            if (root != null)
                new SignalChain(root).Broadcast(message);
        }

        public void TargetedDispatch<U>(U message)
        {
            var root = FindRoot();
            if (root != null)
                new SignalChain(root).Send(message);
        }

        public void DeepDispatch<U>(U message)
        {
            var root = FindRoot();
            if (root != null)
                new SignalChain(root).DeepBroadcast(message);
        }

        Transform FindRoot()
        {
            for (Transform current = _from; current != null; current = current.parent)
                foreach (var component in current.GetComponents<Component>())
                    if (component is T)
                        return current;

            return null;
        }

        readonly Transform _from;
    }
}
