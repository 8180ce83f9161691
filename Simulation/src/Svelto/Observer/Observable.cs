/*
 * An observable without payload: Dispatch raises Notify.
 */
using System;

namespace Svelto.Observer
{
    public class Observable : IObservable
    {
        public event Action Notify;

        public void Dispatch()
        {
            if (Notify != null)
                Notify();
        }
    }
}
