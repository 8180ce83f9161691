// Stand-in for the game's Photon services (web services, social, chat, single-player): one TCP
// listener on STANDIN_PHOTON_PORT speaking the Photon stand-in's framing (PhotonFraming). The
// application name a peer sends in its handshake picks the service: the tokens the game's
// connections send (hidden strings as their key text) and the profile connection's own name.
// Every peer first authenticates with its player name (operation 230, parameter 225); a room
// service is then joined (operation 226). A request's parameter 0 comes back on its response.
// The answers come from one handler table, (service, operation code) to handler, made from the
// [GameOperation] methods of this program: an operation of a service is answered by the method
// marked with both, else by the method marked with the service alone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;

public static class GameServicesServer
{
    public const string WebServicesApp = "WebServices";
    public const string SocialApp = "-700100596";
    public const string ChatApp = "-700097568";
    public const string SinglePlayerApp = "-700100138";

    public static readonly GameServicesState State = new GameServicesState();

    static readonly Dictionary<string, Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>>> handlers = HandlerTable();

    const int AnyOperation = -1;

    static TcpListener listener;

    public static int Port
    {
        get { return int.Parse(Environment.GetEnvironmentVariable("STANDIN_PHOTON_PORT") ?? "15055"); }
    }

    static Dictionary<string, Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>>> HandlerTable()
    {
        Dictionary<string, Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>>> table =
            new Dictionary<string, Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>>>();
        foreach (Type type in typeof(GameServicesServer).Assembly.GetTypes())
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
            {
                foreach (GameOperationAttribute operation in method.GetCustomAttributes<GameOperationAttribute>())
                {
                    Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>> service;
                    if (!table.TryGetValue(operation.Service, out service)) table[operation.Service] = service = new Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>>();
                    int code = operation.OperationCode.HasValue ? operation.OperationCode.Value : AnyOperation;
                    if (service.ContainsKey(code)) throw new InvalidOperationException("two answers to operation " + code + " of " + operation.Service);
                    service[code] = (Func<GameSession, OperationRequest, OperationResponse>)method.CreateDelegate(typeof(Func<GameSession, OperationRequest, OperationResponse>));
                }
            }
        }
        return table;
    }

    public static void Start()
    {
        lock (handlers)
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
            Dictionary<int, Func<GameSession, OperationRequest, OperationResponse>> service;
            if (!PhotonFraming.ReadHandshake(stream, out address, out applicationName)
                || !handlers.TryGetValue(applicationName, out service))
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
                    SocialService.StatusChanged(session);
                    response = new OperationResponse { Parameters = new Dictionary<byte, object>() };
                }
                else if (request.OperationCode == 226)
                {
                    response = new OperationResponse { Parameters = new Dictionary<byte, object>() };
                }
                else
                {
                    Func<GameSession, OperationRequest, OperationResponse> handler;
                    if (!service.TryGetValue(request.OperationCode, out handler)) service.TryGetValue(AnyOperation, out handler);
                    response = handler != null ? handler(session, request) : Answer();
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
            if (session != null)
            {
                State.SignOut(session);
                SocialService.StatusChanged(session);
            }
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
