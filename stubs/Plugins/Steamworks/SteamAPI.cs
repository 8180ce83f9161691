// Stand-in for Steamworks.NET: the Steam client API. No Steam client runs here: Init succeeds
// only when the setting STANDIN_STEAM_USER names a Steam user (a 64-bit Steam ID), and callbacks
// queued by the other stand-in calls are run by RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        private static readonly Queue<Action> _pending = new Queue<Action>();

        internal static bool initialized;
        internal static ulong steamId;

        public static bool Init()
        {
            ulong id;
            string user = Environment.GetEnvironmentVariable("STANDIN_STEAM_USER");
            initialized = user != null && ulong.TryParse(user, out id) && id != 0;
            steamId = initialized ? ulong.Parse(user) : 0;
            return initialized;
        }

        public static void Shutdown()
        {
            initialized = false;
            lock (_pending)
            {
                _pending.Clear();
            }
        }

        public static void RunCallbacks()
        {
            while (true)
            {
                Action next;
                lock (_pending)
                {
                    if (_pending.Count == 0)
                    {
                        return;
                    }
                    next = _pending.Dequeue();
                }
                next();
            }
        }

        internal static void Post<T>(T param)
        {
            lock (_pending)
            {
                _pending.Enqueue(delegate () { Callback<T>.Dispatch(param); });
            }
        }
    }
}
