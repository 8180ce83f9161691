/// <summary>
/// Carries network events between this client and the server over Photon Bolt's reliable stream
/// channel. It registers for incoming stream data when Bolt starts and unregisters when shutdown
/// begins. Outgoing events are packed as the payload followed by the 4-byte event code. Incoming
/// data is unpacked by reading that trailing code, and the data is forwarded with its sender to
/// networkEventManager.
/// </summary>
public sealed class EventRouterClientBolt : Bolt.GlobalEventListener
{
    public EventRouterClientBolt()
    {
    }

    internal NetworkSender networkEventManager { private get; set; }

    public override void BoltStartDone()
    {

        RobotStreamContainerBolt robotStreamContainerBolt = SharedComponentLocator.GetInstance().GetOrAddComponent<RobotStreamContainerBolt>();
        robotStreamContainerBolt.Register(RobotStreamContainerBolt.ReliableEventChannel, new System.Action<BoltConnection, UdpKit.UdpStreamData>(this.OnStreamDataReceived));
        return;
    }

    public override void BoltShutdownBegin(Bolt.AddCallback registerDoneCallback)
    {

        RobotStreamContainerBolt robotStreamContainerBolt = SharedComponentLocator.GetInstance().GetOrAddComponent<RobotStreamContainerBolt>();
        robotStreamContainerBolt.Unregister(RobotStreamContainerBolt.ReliableEventChannel, new System.Action<BoltConnection, UdpKit.UdpStreamData>(this.OnStreamDataReceived));
        return;
    }

    public void SendRemoteEvent(NetworkEvents.NetworkEvent networkEvent, byte[] serializedData)
    {

        // With no server connection the event is dropped without notice.
        if (BoltNetwork.server == null)
        {
            return;
        }

        // Example: a 10-byte payload gives a 14-byte buffer, with the payload at bytes 0 to 9 and
        // the code, in machine byte order, at bytes 10 to 13.
        byte[] bytes = System.BitConverter.GetBytes((uint)networkEvent);
        byte[] array = new byte[bytes.Length + serializedData.Length];
        System.Buffer.BlockCopy(serializedData, 0, array, 0, serializedData.Length);
        System.Buffer.BlockCopy(bytes, 0, array, serializedData.Length, bytes.Length);
        BoltNetwork.server.StreamBytes(RobotStreamContainerBolt.ReliableEventChannel, array);
        return;
    }

    private void OnStreamDataReceived(BoltConnection sender, UdpKit.UdpStreamData udpData)
    {

        // Reads the code from the last four bytes, matching the layout SendRemoteEvent builds; the
        // payload before the code is forwarded.
        NetworkEvents.NetworkEvent networkEvent = (NetworkEvents.NetworkEvent)System.BitConverter.ToUInt32(udpData.Data, udpData.Data.Length - 4);
        byte[] payload = new byte[udpData.Data.Length - 4];
        System.Buffer.BlockCopy(udpData.Data, 0, payload, 0, payload.Length);
        this.networkEventManager.SendData<BoltConnection>(networkEvent, sender, payload);
        return;
    }
}
