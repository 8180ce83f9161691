/*
 * Listens to an observable with a payload and hands each dispatched value to its added actions,
 * until it unsubscribes.
 */
using System;

namespace Svelto.Observer
{
    public class IntraNamespacesObserver<WatchingType> : IObserver<WatchingType>
    {
        public IntraNamespacesObserver(IObservable<WatchingType> observable)
        {
            _observable = observable;
            _observable.Notify += OnNotify;
        }

        public void AddAction(Action<WatchingType> action)
        {
            _actions += action;
        }

        public void RemoveAction(Action<WatchingType> action)
        {
            _actions -= action;
        }

        public void Unsubscribe()
        {
            _observable.Notify -= OnNotify;
        }

        void OnNotify(WatchingType value)
        {
            if (_actions != null)
                _actions(value);
        }

        readonly IObservable<WatchingType> _observable;
        Action<WatchingType> _actions;
    }
}
