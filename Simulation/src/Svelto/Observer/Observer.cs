/*
 * Listens to an observable without payload and calls its added actions on each notification,
 * until it unsubscribes.
 */
using System;

namespace Svelto.Observer
{
    public class Observer : IObserver
    {
        public Observer(IObservable observable)
        {
            _observable = observable;
            _observable.Notify += OnNotify;
        }

        public void AddAction(Action action)
        {
            _actions += action;
        }

        public void RemoveAction(Action action)
        {
            _actions -= action;
        }

        public void Unsubscribe()
        {
            _observable.Notify -= OnNotify;
        }

        void OnNotify()
        {
            if (_actions != null)
                _actions();
        }

        readonly IObservable _observable;
        Action _actions;
    }
}
