using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Tests.Multiplayer;
using Xunit;

// Lost connection: the stand-in servers run as a program of their own, and the game as another; the
// player logs in to the garage, then the servers stop: the garage shows the error popup's connection-lost dialog.
namespace Tests.Garage
{
public class LostConnectionTests : IDisposable
{
    static readonly string[] Ports = { "STANDIN_HTTP_PORT", "STANDIN_PHOTON_PORT", "STANDIN_ROOM_PORT", "STANDIN_BOLT_PORT" };
    readonly string[] testPorts = new string[Ports.Length];
    Process servers;
    HostProgram program;

    public LostConnectionTests()
    {
        // the two programs take free ports of their own, not those of the test's servers
        for (int i = 0; i < Ports.Length; i++)
        {
            testPorts[i] = Environment.GetEnvironmentVariable(Ports[i]);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Environment.SetEnvironmentVariable(Ports[i], ((IPEndPoint)probe.LocalEndpoint).Port.ToString());
            probe.Stop();
        }
    }

    public void Dispose()
    {
        program?.Dispose();
        StopServers();
        for (int i = 0; i < Ports.Length; i++) Environment.SetEnvironmentVariable(Ports[i], testPorts[i]);
    }

    void StopServers()
    {
        if (servers == null) return;
        try { servers.Kill(true); } catch (InvalidOperationException) { }
        servers.WaitForExit(10000);
        servers.Dispose();
        servers = null;
    }

    [Fact]
    public void StoppedServersShowTheConnectionLostDialogInTheGarage()
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(typeof(GameServicesServer).Assembly.Location);
        servers = Process.Start(start);
        servers.BeginOutputReadLine();
        servers.BeginErrorReadLine();
        program = new HostProgram();
        program.Until("look LoginButton", "LoginButton: shown", 60);
        program.Say("type username lost-" + Guid.NewGuid().ToString("N"));
        program.Say("type password secret");
        program.Say("click LoginButton");
        program.Until("click LaterButton", "Mothership", 60);
        program.Until("look infoDialog/graphicHolder", "infoDialog/graphicHolder: not shown", 10);

        StopServers();
        program.Until("look infoDialog/graphicHolder", "infoDialog/graphicHolder: shown", 30);
        program.Until("look infoDialog/bodyText", "infoDialog/bodyText: shown " + ResourceStrings.Lookup(-700079740), 5);
    }
}
}
