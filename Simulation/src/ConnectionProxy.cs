using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Tasks;

/// <summary>
/// One Photon connection to a game service for the player of the given name. Callers ask for it
/// with FetchProfile and get the request dispatcher once the connection is ready: connected, authenticated
/// with the name and, where the service is a room (OpJoinOrCreateRoom), in the room. HandleReady
/// starts the connecting. The peer is serviced every frame, across scene loads, so responses and
/// events arrive on the main thread.
/// </summary>
internal abstract class ConnectionProxy : IPhotonPeerListener
{
    protected ConnectionProxy(string userName, ConnectionProtocol protocol)
    {
        this.userName = userName;
        this.protocol = protocol;
    }

    /// <summary>
    /// The application name sent with the connect, which tells the services apart.
    /// </summary>
    protected abstract string GetEndpoint();
    /// <summary>
    /// The server address.
    /// </summary>
    protected abstract string GetLobbyEndpoint();
    protected abstract string GetAuthEndpoint();
    protected abstract string GetGameId();
    protected abstract int GetRequestQueueLimit();
    protected abstract int GetSendQueueLimit();
    protected abstract int GetConnectTimeoutMs();
    protected abstract int GetReceiveQueueLimit();
    protected abstract int ConnectionDisconnectReason();
    protected abstract int GetInitialRetryCount();
    protected abstract byte GetChannelCount();
    protected abstract byte GetPriorityLevel();
    protected abstract int GetTimeoutMs();

    /// <summary>
    /// Starts connecting; it ends in tryConnect or OpJoinOrCreateRoom.
    /// </summary>
    protected abstract void HandleReady();

    public event Action ReadyOnce;

    /// <summary>
    /// True from the start of connecting until the connection is lost.
    /// </summary>
    public bool ConnectStarted;

    public bool IsReady()
    {
        return ready;
    }

    public void FetchProfile(Action<RequestDispatcher> onConnected, Action<Exception> onError)
    {
        if (ready)
        {
            onConnected(dispatcher);
            return;
        }
        pendingConnects.Add(new KeyValuePair<Action<RequestDispatcher>, Action<Exception>>(onConnected, onError));
        if (!ConnectStarted)
        {
            StartConnecting();
        }
    }

    public void CallWhenReady(Action onReady)
    {
        ReadyOnce += onReady;
        if (!ConnectStarted)
        {
            StartConnecting();
        }
    }

    public void StartConnecting()
    {
        ConnectStarted = true;
        HandleReady();
    }

    public void AddReadyListener(Action callback)
    {
        onReadyListeners += callback;
    }

    public void RemoveReadyListener(Action callback)
    {
        onReadyListeners -= callback;
    }

    public void AddFailedListener(Action callback)
    {
        onFailedListeners += callback;
    }

    public void RemoveFailedListener(Action callback)
    {
        onFailedListeners -= callback;
    }

    public void AddEventHandler(IListenerFactory handler)
    {
        eventHandlers.Add(handler);
    }

    public void RemoveEventHandler(IListenerFactory handler)
    {
        eventHandlers.Remove(handler);
    }

    /// <summary>
    /// The dispatcher leaves; the next one is made when the connection is ready again.
    /// </summary>
    public void ReleaseDispatcher(RequestDispatcher requestDispatcher)
    {
        if (dispatcher == requestDispatcher)
        {
            dispatcher = null;
        }
    }

    public void SendRequest(OperationRequest request, Action<Exception> onError, bool sendReliable, byte channelId)
    {
        if (peer == null || !peer.OpCustom(request, sendReliable, channelId, false))
        {
            onError(new Exception(ResourceStrings.Lookup(-700077092)));
        }
    }

    public void Disconnect()
    {
        if (peer != null)
        {
            peer.Disconnect();
        }
    }

    protected void tryConnect()
    {
        if (peer == null)
        {
            peer = new PhotonPeer(this, protocol);
        }
        if (servicer == null)
        {
            UnityEngine.GameObject host = new UnityEngine.GameObject("PhotonPeerServicer");
            UnityEngine.Object.DontDestroyOnLoad(host);
            servicer = host.AddComponent<PeerServicer>();
            servicer.connection = this;
        }
        peer.Connect(GetLobbyEndpoint(), GetEndpoint());
    }

    protected bool OpJoinOrCreateRoom(string roomName, int playerTtl, RoomOptions options)
    {
        this.roomName = roomName;
        tryConnect();
        return true;
    }

    protected string GetRoomNamePrefix()
    {
        return ServiceLocator.GetInstance().GetUserName();
    }

    public virtual void OnOperationResponse(OperationResponse response)
    {
        if (response.OperationCode == AuthenticateOperationCode && !ready)
        {
            if (response.ReturnCode != 0)
            {
                Disconnect();
            }
            else if (roomName != null)
            {
                SendOperation(JoinGameOperationCode, RoomNameParameter, roomName);
            }
            else
            {
                MarkReady();
            }
            return;
        }
        if (response.OperationCode == JoinGameOperationCode && roomName != null)
        {
            roomName = null;
            MarkReady();
            return;
        }
        if (dispatcher != null && response.Parameters != null && response.Parameters.ContainsKey(0))
        {
            dispatcher.HandleResponse(response);
        }
    }

    public virtual void OnEvent(EventData eventData)
    {
        for (int i = 0; i < eventHandlers.Count; i++)
        {
            eventHandlers[i].DispatchEvent(eventData);
        }
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        if (statusCode == StatusCode.Connect)
        {
            SendOperation(AuthenticateOperationCode, UserIdParameter, userName);
        }
        else if (statusCode == StatusCode.Disconnect || statusCode == StatusCode.Exception
                 || statusCode == StatusCode.ExceptionOnConnect || statusCode == StatusCode.DisconnectByServer)
        {
            ConnectionLost(new Exception(statusCode.ToString()));
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        Utility.Console.Log(message);
    }

    void SendOperation(byte operationCode, byte parameter, string value)
    {
        peer.OpCustom(new OperationRequest
        {
            OperationCode = operationCode,
            Parameters = new Dictionary<byte, object> { { parameter, value } }
        }, true, 0, false);
    }

    void MarkReady()
    {
        ready = true;
        if (dispatcher == null)
        {
            dispatcher = new RequestDispatcher(this);
        }
        List<KeyValuePair<Action<RequestDispatcher>, Action<Exception>>> connects = new List<KeyValuePair<Action<RequestDispatcher>, Action<Exception>>>(pendingConnects);
        pendingConnects.Clear();
        for (int i = 0; i < connects.Count; i++)
        {
            connects[i].Key(dispatcher);
        }
        Action readyCallbacks = ReadyOnce;
        ReadyOnce = null;
        if (readyCallbacks != null)
        {
            readyCallbacks();
        }
        if (onReadyListeners != null)
        {
            onReadyListeners();
        }
    }

    /// <summary>
    /// Pending connects get the error, pending operations are aborted and the peer is dropped, so
    /// the next request connects again.
    /// </summary>
    void ConnectionLost(Exception exception)
    {
        ready = false;
        ConnectStarted = false;
        roomName = null;
        peer = null;
        List<KeyValuePair<Action<RequestDispatcher>, Action<Exception>>> connects = new List<KeyValuePair<Action<RequestDispatcher>, Action<Exception>>>(pendingConnects);
        pendingConnects.Clear();
        for (int i = 0; i < connects.Count; i++)
        {
            connects[i].Value(exception);
        }
        if (dispatcher != null)
        {
            RequestDispatcher lost = dispatcher;
            dispatcher = null;
            lost.AbortAll();
        }
        if (onFailedListeners != null)
        {
            onFailedListeners();
        }
    }

    // Services the connection's current peer every frame, on an object that outlives scene loads.
    sealed class PeerServicer : UnityEngine.MonoBehaviour
    {
        public ConnectionProxy connection;

        void Update()
        {
            if (connection.peer != null)
            {
                connection.peer.Service();
            }
        }
    }

    PeerServicer servicer;

    const byte AuthenticateOperationCode = 230;
    const byte JoinGameOperationCode = 226;
    const byte UserIdParameter = 225;
    const byte RoomNameParameter = 255;

    readonly string userName;
    readonly ConnectionProtocol protocol;
    readonly List<KeyValuePair<Action<RequestDispatcher>, Action<Exception>>> pendingConnects = new List<KeyValuePair<Action<RequestDispatcher>, Action<Exception>>>();
    readonly List<IListenerFactory> eventHandlers = new List<IListenerFactory>();
    PhotonPeer peer;
    RequestDispatcher dispatcher;
    bool ready;
    string roomName;
    Action onReadyListeners;
    Action onFailedListeners;
}
