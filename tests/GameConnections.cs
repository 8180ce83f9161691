using System;
using System.Threading;
using UnityEngine;

// The game's service connections are singletons that the engine's frames service: a test that used them leaves
// them disconnected, as the next test's engine reset would stop their servicing.
static class GameConnections
{
    public static void CloseAll()
    {
        ConnectionProxy[] connections =
        {
            ProfileServiceSingleton.Instance().GetClient(), ConnectionService.GetInstance().GetConnection(), NetworkSession.GetInstance().GetConnection(),
            SessionManager.GetInstance().GetSession()
        };
        foreach (ConnectionProxy connection in connections)
        {
            connection.Disconnect();
        }
        Frames.RunUntil(() => Array.TrueForAll(connections, c => !c.adug), 2);
    }
}
