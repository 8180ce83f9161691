/*
 * Defines observer contracts in untyped and typed forms. Actions are added or removed one at a
 * time, with Unsubscribe as a separate call. In the typed form each action receives a WatchingType
 * value.
 */
using System;

namespace Svelto.Observer
{
    public interface IObserver
    {
        void AddAction(Action action);
        void RemoveAction(Action action);
        void Unsubscribe();
    }

    public interface IObserver<WatchingType>
    {
        void AddAction(Action<WatchingType> action);
        void RemoveAction(Action<WatchingType> action);
        void Unsubscribe();
    }
}
