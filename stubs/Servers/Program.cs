// Stand-in servers for the game's back-ends (HTTP auth and configuration, the back-end API and room
// socket of 003_PlayerEvriVex, the Photon game services, the battle server): one program on loopback.
public static class Program
{
    public static void Main(string[] args)
    {
        PlayerEvriVexServer.Start();
        GameServicesServer.Start();
        AuthServer.Start();
        BattleServer.Start();
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
