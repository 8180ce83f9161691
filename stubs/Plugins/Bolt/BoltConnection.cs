// Stand-in for Bolt: a connection to the other end (the server, on a client). It sends stream data
// over loopback TCP in BoltFraming's frames and queues what arrives for BoltNetwork's poll.
using System;
using System.Net.Sockets;
using System.Threading;
using Bolt;
using UdpKit;

public class BoltConnection
{
    private readonly TcpClient _client;

    private readonly NetworkStream _stream;

    private readonly object _sendLock = new object();

    private volatile bool _closed;

    internal BoltConnection(TcpClient client)
    {
        _client = client;
        _stream = client.GetStream();
    }

    /// <summary>
    /// Bytes per second the streams may use; the loopback stand-in does not throttle.
    /// </summary>
    public int StreamBandwidth { get; private set; }

    public void SetStreamBandwidth(int bytesPerSecond)
    {
        StreamBandwidth = bytesPerSecond;
    }

    public void StreamBytes(UdpChannelName channel, byte[] data)
    {
        if (_closed)
        {
            return;
        }
        try
        {
            lock (_sendLock)
            {
                BoltFraming.WriteStream(_stream, channel.ToString(), data);
            }
        }
        catch (Exception)
        {
            Close();
        }
    }

    public void Disconnect()
    {
        Close();
    }

    internal void Receive()
    {
        Thread thread = new Thread(delegate ()
        {
            try
            {
                string channel;
                byte[] data;
                while (BoltFraming.ReadStream(_stream, out channel, out data))
                {
                    UdpStreamData received = new UdpStreamData { Channel = UdpChannelName.Named(channel), Data = data };
                    BoltNetwork.Post(delegate (GlobalEventListener l) { l.StreamDataReceived(this, received); });
                }
            }
            catch (Exception)
            {
            }
            Close();
        });
        thread.IsBackground = true;
        thread.Name = "BoltConnection";
        thread.Start();
    }

    // The connection ends once: the listeners hear Disconnected.
    internal void Close()
    {
        lock (_sendLock)
        {
            if (_closed)
            {
                return;
            }
            _closed = true;
        }
        _client.Close();
        BoltNetwork.Closed(this);
    }
}
