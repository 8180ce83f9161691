using System;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// The single-player battle's server side, on this machine (the loopback of NetworkBootstrap2):
/// events the client sends run the commands registered here, and what those commands send goes back
/// to the client's NetworkSender as received bytes.
/// </summary>
sealed class NetworkSessionImpl : NetworkEventDispatcher3
{
    CommandRegistry _registry = new CommandRegistry();
    Dictionary<NetworkEvents.NetworkEvent, Type> _payloadTypes = new Dictionary<NetworkEvents.NetworkEvent, Type>();

    [Inject] public NetworkSender Client { private get; set; }

    public void RegisterCommand(NetworkEvents.NetworkEvent someEvent, ICommand command)
    {
        _registry.DispatchWithHandler<NetworkEvents.NetworkEvent>(someEvent, command);
    }

    public void RegisterCommand<T>(NetworkEvents.NetworkEvent someEvent, ICommand command) where T : BinaryPayload2
    {
        _registry.DispatchWithHandler<NetworkEvents.NetworkEvent>(someEvent, command);
        _payloadTypes[someEvent] = typeof(T);
    }

    public void SendEventToPlayer(NetworkEvents.NetworkEvent someEvent, int playerId, BinaryPayload2 data)
    {
        Client.SendData<int>(someEvent, playerId, data.Serialize());
    }

    public void SendEventToPlayers(NetworkEvents.NetworkEvent someEvent, int[] playerIds, BinaryPayload2 data)
    {
        foreach (int playerId in playerIds)
        {
            SendEventToPlayer(someEvent, playerId, data);
        }
    }

    public void SendEvent(NetworkEvents.NetworkEvent someEvent, BinaryPayload2 data)
    {
        SendEventToPlayer(someEvent, 0, data);
    }

    public void RelayEventToPlayer(NetworkEvents.NetworkEvent someEvent, int playerId, BinaryPayload2 data)
    {
        SendEventToPlayer(someEvent, playerId, data);
    }

    /// <summary>
    /// An event the client sent: its payload is built from the bytes, carrying the sender as its
    /// Value, and the registered command runs with it. Events with no payload type run without one.
    /// </summary>
    public void SendData<T>(NetworkEvents.NetworkEvent someEvent, T sender, byte[] data)
    {
        Type payloadType;
        if (_payloadTypes.TryGetValue(someEvent, out payloadType))
        {
            BinaryPayload2 payload = Activator.CreateInstance(payloadType, new object[] { data }) as BinaryPayload2;
            if (sender is int) payload.Value = (int)(object)sender;
            _registry.Dispatch<NetworkEvents.NetworkEvent>(someEvent, new object[] { payload });
        }
        else
        {
            _registry.Dispatch<NetworkEvents.NetworkEvent>(someEvent);
        }
    }
}
