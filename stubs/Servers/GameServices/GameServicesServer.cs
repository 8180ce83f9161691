// Stand-in for the game's Photon services (web services, social, chat, single-player): one TCP
// listener on STANDIN_PHOTON_PORT speaking the Photon stand-in's framing (PhotonFraming). The
// application name a peer sends in its handshake picks the service: the tokens the game's
// connections send (hidden strings as their key text) and the profile connection's own name.
// Every peer first authenticates with its player name (operation 230, parameter 225); a room
// service is then joined (operation 226). A request's parameter 0 comes back on its response.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;

public static class GameServicesServer
{
    public static readonly GameServicesState State = new GameServicesState();

    static readonly Dictionary<string, Func<GameSession, OperationRequest, OperationResponse>> services =
        new Dictionary<string, Func<GameSession, OperationRequest, OperationResponse>>
        {
            { "WebServices", WebServices.Handle },
            { "-700100596", SocialService.Handle },
            { "-700097568", ChatService.Handle },
            { "-700100138", SinglePlayerService.Handle }
        };

    static TcpListener listener;

    public static int Port
    {
        get { return int.Parse(Environment.GetEnvironmentVariable("STANDIN_PHOTON_PORT") ?? "15055"); }
    }

    public static void Start()
    {
        lock (services)
        {
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Parse(HttpServer.Host), Port);
            listener.Start();
        }
        new Thread(Accept) { IsBackground = true, Name = "GameServices" }.Start();
    }

    static void Accept()
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        GameSession session = null;
        try
        {
            NetworkStream stream = client.GetStream();
            string address, applicationName;
            Func<GameSession, OperationRequest, OperationResponse> service;
            if (!PhotonFraming.ReadHandshake(stream, out address, out applicationName)
                || !services.TryGetValue(applicationName, out service))
            {
                return;
            }
            session = new GameSession(stream, applicationName);
            while (true)
            {
                object frame = PhotonFraming.Read(stream);
                if (frame == null) break;
                OperationRequest request = frame as OperationRequest;
                if (request == null) continue;
                if (request.Parameters == null) request.Parameters = new Dictionary<byte, object>();
                OperationResponse response;
                if (request.OperationCode == 230)
                {
                    session.UserName = (string)request.Parameters[225];
                    State.SignIn(session);
                    response = new OperationResponse { Parameters = new Dictionary<byte, object>() };
                }
                else if (request.OperationCode == 226)
                {
                    response = new OperationResponse { Parameters = new Dictionary<byte, object>() };
                }
                else
                {
                    response = service(session, request);
                }
                if (response == null) continue;
                response.OperationCode = request.OperationCode;
                if (response.Parameters == null) response.Parameters = new Dictionary<byte, object>();
                object key;
                if (request.Parameters.TryGetValue(0, out key)) response.Parameters[0] = key;
                session.Send(response);
            }
        }
        catch (IOException)
        {
        }
        catch (ObjectDisposedException)
        {
        }
        finally
        {
            if (session != null) State.SignOut(session);
            client.Close();
        }
    }

    /// <summary>
    /// An answer with the given return code and no parameters.
    /// </summary>
    public static OperationResponse Error(short returnCode, string message)
    {
        return new OperationResponse { ReturnCode = returnCode, DebugMessage = message, Parameters = new Dictionary<byte, object>() };
    }

    public static OperationResponse Answer(params object[] keysAndValues)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        for (int i = 0; i < keysAndValues.Length; i += 2) parameters[Convert.ToByte(keysAndValues[i])] = keysAndValues[i + 1];
        return new OperationResponse { Parameters = parameters };
    }
}
