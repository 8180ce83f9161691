// Stand-in for the native game-events (overlay telemetry) library: keeps what it is told, sends nothing.
using System;
using System.Collections.Generic;

namespace OWGameEvents
{
    /// <summary>
    /// Stand-in for the native game-events (overlay telemetry) library the game calls through this
    /// wrapper. It keeps each created channel in memory: its categories and their keys with the
    /// declared sizes, the info values committed per category and key (a value longer than its key's
    /// size is cut to it; a key not declared is refused), and the events triggered on it. Nothing is
    /// sent anywhere.
    /// </summary>
    public static class OwGameEventsDllWrapper
    {
        public struct Key
        {
            public string Name;
            public uint Size;
        }

        public struct OwGameEvent
        {
            public string name;
            public string data;

            public void SetName(string value)
            {
                name = value;
            }

            public void SetData(string value)
            {
                data = value;
            }
        }

        public sealed class OwGameInfoCategory : IDisposable
        {
            public readonly string Name;
            public Key[] Keys;

            public OwGameInfoCategory(string name, Key[] keys)
            {
                Name = name;
                Keys = keys;
            }

            public void Dispose()
            {
                Keys = null;
            }
        }

        private sealed class Channel
        {
            public readonly Dictionary<string, Dictionary<string, uint>> keySizes = new Dictionary<string, Dictionary<string, uint>>();
            public readonly Dictionary<string, string> info = new Dictionary<string, string>();
            public Dictionary<string, string> transaction;
            public readonly List<OwGameEvent> events = new List<OwGameEvent>();
        }

        private static readonly Dictionary<IntPtr, Channel> _channels = new Dictionary<IntPtr, Channel>();
        private static long _lastHandle;
        private static string _logName;

        public static void owgame_events_turn_on_logger(string name)
        {
            _logName = name;
        }

        public static void owgame_events_create(uint infoSize, uint categoryCount, OwGameInfoCategory[] categories, ref IntPtr handle)
        {
            Channel channel = new Channel();
            uint declared = 0u;
            for (int i = 0; i < categoryCount && i < categories.Length; i++)
            {
                Dictionary<string, uint> keys = new Dictionary<string, uint>();
                foreach (Key key in categories[i].Keys)
                {
                    keys[key.Name] = key.Size;
                    declared += key.Size;
                }
                channel.keySizes[categories[i].Name] = keys;
            }
            if (declared > infoSize)
            {
                handle = IntPtr.Zero;
                return;
            }
            lock (_channels)
            {
                handle = new IntPtr(++_lastHandle);
                _channels[handle] = channel;
            }
        }

        public static void owgame_events_close(IntPtr handle)
        {
            lock (_channels)
            {
                _channels.Remove(handle);
            }
        }

        public static void owgame_events_begin_info_transaction(IntPtr handle)
        {
            Channel channel = Find(handle);
            if (channel != null)
            {
                channel.transaction = new Dictionary<string, string>();
            }
        }

        public static void owgame_events_set_info_key(IntPtr handle, string category, string key, uint length, string value)
        {
            Channel channel = Find(handle);
            Dictionary<string, uint> keys;
            uint size;
            if (channel == null || !channel.keySizes.TryGetValue(category, out keys) || !keys.TryGetValue(key, out size))
            {
                return;
            }
            string text = value.Substring(0, (int)Math.Min(Math.Min(length, size), (uint)value.Length));
            (channel.transaction ?? channel.info)[category + "/" + key] = text;
        }

        public static void owgame_events_commit_info_transaction(IntPtr handle)
        {
            Channel channel = Find(handle);
            if (channel == null || channel.transaction == null)
            {
                return;
            }
            foreach (KeyValuePair<string, string> pair in channel.transaction)
            {
                channel.info[pair.Key] = pair.Value;
            }
            channel.transaction = null;
        }

        public static void owgame_events_trigger_event(IntPtr handle, ref OwGameEvent gameEvent)
        {
            Channel channel = Find(handle);
            if (channel != null)
            {
                channel.events.Add(gameEvent);
            }
        }

        private static Channel Find(IntPtr handle)
        {
            lock (_channels)
            {
                Channel channel;
                _channels.TryGetValue(handle, out channel);
                return channel;
            }
        }
    }
}
