/*
 * Opens and closes a connection with Unity's legacy Network API and announces each step through
 * the command dispatcher. SetDispatcher must be called before Connect or Disconnect gets past its
 * peer-state check.
 */
using System;
using UnityEngine;

internal sealed class UnityNetworkClient: INetworkConnectionClient
{
    private ICommandDispatcher _battleRoyaleDispatcher;

    public UnityNetworkClient ()
	{
	}

    public void SetDispatcher(ICommandDispatcher eventDispatcher)
    {
        _battleRoyaleDispatcher = eventDispatcher;
    }

    private ICommandDispatcher GetEventDispatcher ()
    {
        return _battleRoyaleDispatcher;
    }

    public void Connect(string ip, int port)
    {
        if (Network.peerType != NetworkPeerType.Disconnected)
        {
            return;//already connected
        }

        // The connecting events go out before Network.Connect is called, so they precede any
        // result.
        GetEventDispatcher().Dispatch(NetworkEvents.NetworkEvent.OnConnectingToServer);
        GetEventDispatcher().Dispatch(NetworkEvents.NetworkEvent.OnConnectingToRoom);
        Utility.Console.Log("Initiate connection to room on " + ip + ":" + port);
        Network.Connect (ip, port);
   }

    public void Disconnect ()
    {
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            return;//already disconnected
        }
        // All three events, including the disconnected one, are dispatched before
        // Network.Disconnect runs.
        GetEventDispatcher().Dispatch(NetworkEvents.NetworkEvent.OnDisconnectingFromRoom);
        GetEventDispatcher().Dispatch(NetworkEvents.NetworkEvent.OnDisconnectedFromRoom);
        GetEventDispatcher().Dispatch(NetworkEvents.NetworkEvent.OnDisconnectingFromServer);
        Utility.Console.Log("Disconnecting network");
        Network.Disconnect();
    }
}
