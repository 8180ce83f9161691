using System;
using System.Reflection;

namespace Tests.Social
{
    // A test standing in for the second player of a social test.
    static class SecondPlayer
    {
        /// <summary>
        /// Runs a social request as the other player: the social connection is one a program, so the request goes
        /// out while that player's own connection stands in its place.
        /// </summary>
        public static void As(ConnectionProxy other, Action request)
        {
            FieldInfo client = typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
            object mine = client.GetValue(NetworkSession.GetInstance());
            client.SetValue(NetworkSession.GetInstance(), other);
            try { request(); }
            finally { client.SetValue(NetworkSession.GetInstance(), mine); }
        }
    }
}
