// Stand-in for Bolt: the network state. A client connects over loopback TCP to the stand-in
// battle server (STANDIN_HOST, STANDIN_BOLT_PORT), whatever endpoint the game names: the endpoint's
// text goes in the handshake. A server listens on the given port of this machine. Everything that
// happens (start, connects, stream data, disconnects) is queued and handed to the enabled
// GlobalEventListeners on the main thread by a hidden poll script, as Bolt does from its update.
// A client whose connection to the server ends shuts down after its Disconnected callback, as Bolt
// does, so that its next start is a new run.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Bolt;
using UdpKit;
using UnityEngine;

public static class BoltNetwork
{
    private static readonly List<GlobalEventListener> _listeners = new List<GlobalEventListener>();

    private static readonly Queue<Action<GlobalEventListener>> _pending = new Queue<Action<GlobalEventListener>>();

    private static readonly List<BoltConnection> _connections = new List<BoltConnection>();

    // queued where a client's run ends: the poll shuts Bolt down there
    private static readonly Action<GlobalEventListener> _shutdown = delegate { };

    private static bool _running;

    private static bool _isServer;

    private static TcpListener _listener;

    private static BoltPoll _poll;

    public static BoltConnection server { get; private set; }

    public static bool isConnected
    {
        get
        {
            lock (_connections)
            {
                return _isServer ? _connections.Count > 0 : server != null;
            }
        }
    }

    public static UdpChannelName CreateStreamChannel(string name, UdpChannelMode mode, int priority)
    {
        return UdpChannelName.Named(name);
    }

    /// <summary>
    /// Connects the client to the battle server; Connected or ConnectFailed follows.
    /// </summary>
    public static void Connect(UdpEndPoint endpoint)
    {
        if (!_running || _isServer)
        {
            return;
        }
        Thread thread = new Thread(delegate ()
        {
            TcpClient client = new TcpClient();
            try
            {
                string host = Environment.GetEnvironmentVariable("STANDIN_HOST") ?? "127.0.0.1";
                string port = Environment.GetEnvironmentVariable("STANDIN_BOLT_PORT") ?? "18100";
                client.Connect(host, int.Parse(port));
                client.NoDelay = true;
                BoltFraming.WriteHandshake(client.GetStream(), endpoint.ToString());
            }
            catch (Exception)
            {
                client.Close();
                Post(delegate (GlobalEventListener l) { l.ConnectFailed(endpoint, null); });
                return;
            }
            Opened(new BoltConnection(client), true);
        });
        thread.IsBackground = true;
        thread.Start();
    }

    internal static void Start(int serverPort)
    {
        if (_running)
        {
            if (_poll != null)
            {
                return;
            }
            // the engine was reset under a running Bolt: end that run first
            Shutdown();
        }
        _running = true;
        _isServer = serverPort >= 0;
        if (_poll == null)
        {
            GameObject host = new GameObject("BoltPoll");
            UnityEngine.Object.DontDestroyOnLoad(host);
            _poll = host.AddComponent<BoltPoll>();
        }
        if (_isServer)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, serverPort);
            listener.Start();
            _listener = listener;
            Thread thread = new Thread(delegate () { Accept(listener); });
            thread.IsBackground = true;
            thread.Start();
        }
        Post(delegate (GlobalEventListener l) { l.BoltStartBegin(); });
        Post(delegate (GlobalEventListener l) { l.BoltStartDone(); });
    }

    internal static void Shutdown()
    {
        if (!_running)
        {
            return;
        }
        List<Action> done = new List<Action>();
        foreach (GlobalEventListener listener in Listeners())
        {
            if (listener != null)
            {
                listener.BoltShutdownBegin(delegate (Action callback) { done.Add(callback); });
            }
        }
        _running = false;
        if (_listener != null)
        {
            _listener.Stop();
            _listener = null;
        }
        BoltConnection[] open;
        lock (_connections)
        {
            open = _connections.ToArray();
        }
        foreach (BoltConnection connection in open)
        {
            connection.Close();
        }
        lock (_pending)
        {
            _pending.Clear();
        }
        foreach (Action callback in done)
        {
            callback();
        }
    }

    private static void Accept(TcpListener listener)
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                string endpoint;
                if (BoltFraming.ReadHandshake(client.GetStream(), out endpoint))
                {
                    Opened(new BoltConnection(client), false);
                }
                else
                {
                    client.Close();
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private static void Opened(BoltConnection connection, bool toServer)
    {
        lock (_connections)
        {
            if (!_running)
            {
                connection.Close();
                return;
            }
            _connections.Add(connection);
            if (toServer)
            {
                server = connection;
            }
        }
        Post(delegate (GlobalEventListener l) { l.Connected(connection); });
        connection.Receive();
    }

    internal static void Closed(BoltConnection connection)
    {
        bool serverLost;
        lock (_connections)
        {
            if (!_connections.Remove(connection))
            {
                return;
            }
            serverLost = server == connection;
            if (serverLost)
            {
                server = null;
            }
        }
        Post(delegate (GlobalEventListener l) { l.Disconnected(connection); });
        if (serverLost)
        {
            Post(_shutdown);
        }
    }

    internal static void Post(Action<GlobalEventListener> callback)
    {
        lock (_pending)
        {
            _pending.Enqueue(callback);
        }
    }

    internal static void Listen(GlobalEventListener listener, bool enabled)
    {
        lock (_listeners)
        {
            _listeners.Remove(listener);
            if (enabled)
            {
                _listeners.Add(listener);
            }
        }
    }

    private static GlobalEventListener[] Listeners()
    {
        lock (_listeners)
        {
            return _listeners.ToArray();
        }
    }

    // Runs the queued callbacks, each on every enabled listener.
    internal static void Poll()
    {
        while (true)
        {
            Action<GlobalEventListener> next;
            lock (_pending)
            {
                if (_pending.Count == 0)
                {
                    return;
                }
                next = _pending.Dequeue();
            }
            if (next == _shutdown)
            {
                Shutdown();
                continue;
            }
            foreach (GlobalEventListener listener in Listeners())
            {
                if (listener == null)
                {
                    continue;
                }
                try
                {
                    next(listener);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }
}
