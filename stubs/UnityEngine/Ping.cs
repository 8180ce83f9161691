// Stand-in for the Unity engine: Ping. Addresses are not called as the code names them: the round trip is
// measured to the stand-in host (STANDIN_HOST) with the system's ping.
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        readonly Task<PingReply> m_Task;

        public Ping(string address)
        {
            ip = address;
            try { m_Task = new System.Net.NetworkInformation.Ping().SendPingAsync(Environment.GetEnvironmentVariable("STANDIN_HOST") ?? "127.0.0.1", 2000); }
            catch (Exception e) { m_Task = Task.FromException<PingReply>(e); }
        }

        public string ip { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }

        public int time
        {
            get { return m_Task.IsCompletedSuccessfully && m_Task.Result.Status == IPStatus.Success ? (int)m_Task.Result.RoundtripTime : -1; }
        }
    }
}
