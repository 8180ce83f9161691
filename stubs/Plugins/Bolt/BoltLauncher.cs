// Stand-in for Bolt: starts and stops Bolt as a client or as a server.
public static class BoltLauncher
{
    public static void StartClient()
    {
        BoltNetwork.Start(-1);
    }

    /// <summary>
    /// Starts a server listening on the port of this machine.
    /// </summary>
    public static void StartServer(int port)
    {
        BoltNetwork.Start(port);
    }

    public static void Shutdown()
    {
        BoltNetwork.Shutdown();
    }
}
