/// <summary>
/// Routes network events over Unity's legacy NetworkView RPCs. Outgoing payloads are Base64-encoded
/// and sent to the server along with the event code as an int. The ReceiveRemoteEvent RPC decodes
/// them and passes them, with the sending player, to networkEventManager.
/// </summary>
public sealed class EventRouterClientUnity : UnityEngine.MonoBehaviour
{
    private UnityEngine.NetworkView _networkViewCached;

    public EventRouterClientUnity()
    {
    }

    internal NetworkSender networkEventManager { private get; set; }

    private void Awake()
    {
        this._networkViewCached = base.GetComponent<UnityEngine.NetworkView>();
        return;
    }

    public void SendRemoteEvent(NetworkEvents.NetworkEvent networkEvent, byte[] serializedData)
    {

        string data = System.Convert.ToBase64String(serializedData);

        // With no connections the event is dropped.
        if (UnityEngine.Network.connections.Length <= 0)
        {
            return;
        }

        this._networkViewCached.RPC(ResourceStrings.Lookup(-700112396), UnityEngine.RPCMode.Server, new object[]
        {
            (int)networkEvent, 

            data
        });
        return;
    }

    [UnityEngine.RPC]
    private void ReceiveRemoteEvent(int networkEventCode, string serializedData, UnityEngine.NetworkMessageInfo info)
    {

        // Only the payload is forwarded here, because the event code travels as its own RPC
        // argument.
        byte[] data = System.Convert.FromBase64String(serializedData);
        this.networkEventManager.SendData<UnityEngine.NetworkPlayer>((NetworkEvents.NetworkEvent)networkEventCode, info.sender, data);
        return;
    }
}
