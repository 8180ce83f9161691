// Stand-in servers for the game's back-ends (HTTP auth and configuration, the back-end API and room
// socket of PlayerEvriVex, the Photon game services, the battle server): one program on loopback.
public static class Program
{
    public static void Main(string[] args)
    {
        // the HTTP listener starts with the configuration and log-in routes in, so a program's first request finds them
        AuthServer.Start();
        PlayerEvriVexServer.Start();
        GameServicesServer.Start();
        BattleServer.Start();
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
