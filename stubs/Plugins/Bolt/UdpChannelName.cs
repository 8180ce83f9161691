// Stand-in for UdpKit: a stream channel, known by a number on this side and by its name on the
// wire. Channels made with the same name are the same channel.
using System.Collections.Generic;

namespace UdpKit
{
    public struct UdpChannelName
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        internal readonly int id;

        internal readonly string name;

        private UdpChannelName(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        internal static UdpChannelName Named(string name)
        {
            lock (_ids)
            {
                int id;
                if (!_ids.TryGetValue(name, out id))
                {
                    id = _ids.Count + 1;
                    _ids.Add(name, id);
                }
                return new UdpChannelName(id, name);
            }
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override bool Equals(object obj)
        {
            return obj is UdpChannelName other && other.id == id;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
