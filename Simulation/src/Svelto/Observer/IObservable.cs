/*
 * Defines observable contracts with a Notify event and a Dispatch method. The typed Dispatch takes
 * its payload by ref, so struct payloads are not copied at the call.
 */
using System;

namespace Svelto.Observer
{
    public interface IObservable
    {
        event Action Notify;
        void Dispatch();
    }

    public interface IObservable<DispatchType>
    {
        event Action<DispatchType> Notify;
        void Dispatch(ref DispatchType info);
    }
}
