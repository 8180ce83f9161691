/*
 * Serializes each received rigidbody state to bytes and Base64-encodes it, because the RPC
 * argument is a string. It then sends the result to the server only, through the NetworkView
 * cached in Awake.
 */
using UnityEngine;

public sealed class DataSenderClientUnity : MonoBehaviour, WorldRegistry
{
    void WorldRegistry.Receive(NetworkRigidbodyState packet)
    {
        string sendData = System.Convert.ToBase64String(packet.Serialize());
        this._networkViewCached.RPC("ReceiveDataFromClient", RPCMode.Server, sendData);
    }

    private NetworkView _networkViewCached;

    private void Awake()
    {
        _networkViewCached = gameObject.GetComponent<NetworkView>();
    }

    [RPC]
    void ReceiveDataFromClient(string data)
    {
        
    }
}
