using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

// Each test run takes free loopback ports for the stand-in servers, so that runs side by side don't meet.
static class StandInPorts
{
    [ModuleInitializer]
    internal static void TakeFreePorts()
    {
        foreach (string name in new[] { "STANDIN_HTTP_PORT", "STANDIN_PHOTON_PORT", "STANDIN_ROOM_PORT", "STANDIN_BOLT_PORT" })
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Environment.SetEnvironmentVariable(name, ((IPEndPoint)probe.LocalEndpoint).Port.ToString());
            probe.Stop();
        }
    }
}
