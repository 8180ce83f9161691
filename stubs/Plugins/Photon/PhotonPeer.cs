// Stand-in for the Photon .NET client: a peer that talks to the stand-in Photon services of
// stubs/Servers over loopback TCP (STANDIN_HOST, STANDIN_PHOTON_PORT). The address the code passes
// is a hidden token: it is sent with the application name in the handshake frame so the server can
// tell the services apart. Connecting and reading run on background threads; Service() hands the
// queued status changes, responses and events to the listener on the caller's thread.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        private readonly Queue<object> _incoming = new Queue<object>();
        private readonly object _sendLock = new object();
        private TcpClient _client;
        private NetworkStream _stream;
        private volatile PeerStateValue _state = PeerStateValue.Disconnected;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            Listener = listener;
            UsedProtocol = protocolType;
        }

        public IPhotonPeerListener Listener { get; protected set; }

        public ConnectionProtocol UsedProtocol { get; private set; }

        public PeerStateValue PeerState
        {
            get { return _state; }
        }

        public string ServerAddress { get; private set; }

        /// <summary>
        /// Milliseconds a connect may take and the server may stay silent while a send waits.
        /// </summary>
        public int DisconnectTimeout { get; set; } = 10000;

        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            return PhotonFraming.Register(customType, code, serializeMethod, constructor);
        }

        /// <summary>
        /// Starts connecting; false while a connection is up or under way. The outcome arrives as
        /// StatusCode.Connect, or ExceptionOnConnect / TimeoutDisconnect then Disconnect, through
        /// Service().
        /// </summary>
        public virtual bool Connect(string serverAddress, string applicationName)
        {
            if (_state != PeerStateValue.Disconnected)
            {
                return false;
            }
            ServerAddress = serverAddress;
            _state = PeerStateValue.Connecting;
            TcpClient client = new TcpClient();
            _client = client;
            Thread thread = new Thread(delegate () { Run(client, serverAddress, applicationName); });
            thread.IsBackground = true;
            thread.Name = "PhotonPeer";
            thread.Start();
            return true;
        }

        public virtual void Disconnect()
        {
            if (_state == PeerStateValue.Disconnected)
            {
                return;
            }
            _state = PeerStateValue.Disconnecting;
            Close();
        }

        /// <summary>
        /// Dispatches everything received so far to the listener.
        /// </summary>
        public virtual void Service()
        {
            while (true)
            {
                object item;
                lock (_incoming)
                {
                    if (_incoming.Count == 0)
                    {
                        return;
                    }
                    item = _incoming.Dequeue();
                }
                if (item is OperationResponse response)
                {
                    Listener.OnOperationResponse(response);
                }
                else if (item is EventData eventData)
                {
                    Listener.OnEvent(eventData);
                }
                else if (item is StatusCode status)
                {
                    Listener.OnStatusChanged(status);
                }
                else
                {
                    Listener.DebugReturn(DebugLevel.ERROR, item.ToString());
                }
            }
        }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            return OpCustom(customOpCode, customOpParameters, sendReliable, 0);
        }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId)
        {
            return OpCustom(new OperationRequest { OperationCode = customOpCode, Parameters = customOpParameters }, sendReliable, channelId, false);
        }

        /// <summary>
        /// Sends the operation; false when not connected or when the send fails.
        /// </summary>
        public virtual bool OpCustom(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
        {
            NetworkStream stream = _stream;
            if (_state != PeerStateValue.Connected || stream == null)
            {
                return false;
            }
            try
            {
                lock (_sendLock)
                {
                    PhotonFraming.Write(stream, operationRequest);
                }
                return true;
            }
            catch (ArgumentException e)
            {
                Enqueue("Operation " + operationRequest.OperationCode + " not sent: " + e.Message);
                return false;
            }
            catch (Exception)
            {
                Lost(StatusCode.Exception);
                return false;
            }
        }

        private void Run(TcpClient client, string serverAddress, string applicationName)
        {
            try
            {
                string host = Environment.GetEnvironmentVariable("STANDIN_HOST") ?? "127.0.0.1";
                string port = Environment.GetEnvironmentVariable("STANDIN_PHOTON_PORT") ?? "15055";
                if (!client.ConnectAsync(host, int.Parse(port)).Wait(DisconnectTimeout))
                {
                    throw new TimeoutException();
                }
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                lock (_sendLock)
                {
                    PhotonFraming.WriteHandshake(stream, serverAddress, applicationName);
                }
                if (_client != client || _state != PeerStateValue.Connecting)
                {
                    client.Close();
                    return;
                }
                _stream = stream;
                _state = PeerStateValue.Connected;
                Enqueue(StatusCode.Connect);
            }
            catch (Exception e)
            {
                client.Close();
                if (_client == client)
                {
                    Lost(e is TimeoutException ? StatusCode.TimeoutDisconnect : StatusCode.ExceptionOnConnect);
                }
                return;
            }
            try
            {
                while (true)
                {
                    object message = PhotonFraming.Read(_stream);
                    if (message == null)
                    {
                        break;
                    }
                    Enqueue(message);
                }
            }
            catch (Exception)
            {
            }
            if (_client == client)
            {
                Lost(StatusCode.DisconnectByServer);
            }
        }

        // The connection broke without Disconnect(): the reason, then Disconnect.
        private void Lost(StatusCode reason)
        {
            lock (_incoming)
            {
                if (_client == null)
                {
                    return;
                }
                _incoming.Enqueue(reason);
            }
            Close();
        }

        private void Close()
        {
            TcpClient client;
            lock (_incoming)
            {
                client = _client;
                if (client == null)
                {
                    return;
                }
                _client = null;
                _stream = null;
                _state = PeerStateValue.Disconnected;
                _incoming.Enqueue(StatusCode.Disconnect);
            }
            client.Close();
        }

        private void Enqueue(object item)
        {
            lock (_incoming)
            {
                _incoming.Enqueue(item);
            }
        }
    }
}
