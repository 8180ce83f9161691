/*
 * An observable with a payload: Dispatch raises Notify with the value passed by ref.
 */
using System;

namespace Svelto.Observer
{
    public class Observable<DispatchType> : IObservable<DispatchType>
    {
        public event Action<DispatchType> Notify;

        public void Dispatch(ref DispatchType info)
        {
            if (Notify != null)
                Notify(info);
        }
    }
}
