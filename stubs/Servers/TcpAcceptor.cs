// The stand-in servers' socket listener: listens on STANDIN_HOST at a port and serves each client that connects
// on a thread of its own (the room server and the battle server).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class TcpAcceptor
{
    public static void Start(string name, int port, Action<TcpClient> serve)
    {
        TcpListener listener = new TcpListener(IPAddress.Parse(HttpServer.Host), port);
        listener.Start();
        Thread thread = new Thread(() =>
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread serving = new Thread(() => serve(client));
                serving.IsBackground = true;
                serving.Start();
            }
        });
        thread.IsBackground = true;
        thread.Name = name;
        thread.Start();
        Console.WriteLine(name + " stand-in listening on " + HttpServer.Host + ":" + port);
    }
}
