using System;
using System.Reflection;
using System.Threading;
using UnityEngine;

// The game's service connections are singletons that the engine's frames service: a test that used them leaves
// them disconnected, as the next test's engine reset would stop their servicing. The scene's context ends first,
// so its root lets go of the services as on a switch to another scene.
static class GameConnections
{
    public static void CloseAll()
    {
        UnityContext context;
        while ((context = UnityEngine.Object.FindObjectOfType<UnityContext>()) != null)
        {
            UnityEngine.Object.DestroyImmediate(context.gameObject);
        }
        // The game's tasks end with the program (a task of an ended root, such as the lobby's registration, would go
        // on in the next test).
        global::Svelto.Tasks.TaskRunner.Instance.StopAllTasksAndDestroy();
        // The roots' tickers go with the scene as on a switch (their hosts are scene objects), so the ended roots'
        // engines are not ticked by the frames below.
        GameObject ticker;
        while ((ticker = GameObject.Find("SveltoTicker")) != null)
        {
            UnityEngine.Object.DestroyImmediate(ticker);
        }
        // The chat rooms kept for the next scene go with the program (a root that never ended leaves its own).
        foreach (var room in ChatRoomCache.GetRooms())
        {
            ChatRoomCache.Remove(room.Key);
        }
        ConnectionProxy[] connections =
        {
            ProfileServiceSingleton.Instance().GetClient(), ConnectionService.GetInstance().GetConnection(), NetworkSession.GetInstance().GetConnection(),
            SessionManager.GetInstance().GetSession()
        };
        foreach (ConnectionProxy connection in connections)
        {
            connection.Disconnect();
        }
        // The lobby room's connection goes with the program too: while it is open, a player the lobby holds in a
        // queue stays queued and would be matched in the next test's place. So does its room manager: a join still in
        // flight would hold the next program's joins back for good.
        PlayerEvriVex.Connection lobby = (PlayerEvriVex.Connection)typeof(RoomManager).GetField("_connection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(RoomManager.Instance());
        if (lobby != null) lobby.Disconnect();
        typeof(RoomManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Frames.RunUntil(() => Array.TrueForAll(connections, c => !c.ConnectStarted), 2);
    }

    /// <summary>
    /// Closes them and lets the game make them again, as a new program does (they are made once a program, under
    /// the name of the player who logs in).
    /// </summary>
    public static void Renew()
    {
        CloseAll();
        FieldInfo client = typeof(ConnectionBase).GetField("client", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (ConnectionBase connection in new ConnectionBase[] { ProfileServiceSingleton.Instance(), ConnectionService.GetInstance(), NetworkSession.GetInstance(), SessionManager.GetInstance() })
        {
            client.SetValue(connection, null);
        }
        typeof(ServiceLocator).GetField("_gameConnection", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ServiceLocator.GetInstance(), null);
    }
}
