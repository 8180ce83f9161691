// Stand-in for Steamworks.NET: a registered handler of one kind of Steam callback, run from
// SteamAPI.RunCallbacks.
using System.Collections.Generic;

namespace Steamworks
{
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> _registered = new List<Callback<T>>();

        private readonly DispatchDelegate _func;

        private Callback(DispatchDelegate func)
        {
            _func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            lock (_registered)
            {
                _registered.Add(callback);
            }
            return callback;
        }

        public void Unregister()
        {
            lock (_registered)
            {
                _registered.Remove(this);
            }
        }

        internal static void Dispatch(T param)
        {
            Callback<T>[] handlers;
            lock (_registered)
            {
                handlers = _registered.ToArray();
            }
            foreach (Callback<T> handler in handlers)
            {
                handler._func(param);
            }
        }
    }
}
