using System;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Routes network events to registered commands and, for events with a payload type, builds that
/// payload from the received bytes.
/// </summary>
sealed class NetworkEventDispatcher4 : NetworkSender
{
    CommandRegistry _registry;
    Dictionary<NetworkEvents.NetworkEvent, Type> _payloadTypes = new Dictionary<NetworkEvents.NetworkEvent, Type>();

    public NetworkEventDispatcher4()
    {
        _registry = new CommandRegistry();
    }

    [Inject] public NetworkEventDispatcher3 EventSender { private get; set; }
    [Inject] public ObjectIdRegistry Serializer { private get; set; }

    public void RegisterCommand(NetworkEvents.NetworkEvent someEvent, ICommand command)
    {
        _registry.DispatchWithHandler<NetworkEvents.NetworkEvent>(someEvent, command);
    }

    public void RegisterCommand<T>(NetworkEvents.NetworkEvent someEvent, ICommand command) where T : BinaryPayload2
    {
        _registry.DispatchWithHandler<NetworkEvents.NetworkEvent>(someEvent, command);

        // Registering again replaces the payload type for that event.
        if (_payloadTypes.ContainsKey(someEvent))
            _payloadTypes[someEvent] = typeof(T);
        else
            _payloadTypes.Add(someEvent, typeof(T));
    }

    public void SendEvent(NetworkEvents.NetworkEvent someEvent, BinaryPayload2 data)
    {
        byte[] bytes = data.Serialize();
        EventSender.SendData<int>(someEvent, 0, bytes);
    }

    public void SendData<T>(NetworkEvents.NetworkEvent someEvent, T sender, byte[] data)
    {
        // The sender is turned into an id, and the payload carries it as its Value.
        int senderId = Serializer.GetId<T>(sender);

        // Events without a registered payload type are dropped and no command runs.
        if (_payloadTypes.ContainsKey(someEvent))
        {
            if (typeof(BinaryPayload2).IsAssignableFrom(_payloadTypes[someEvent]))
            {
                // The payload type needs a public constructor taking a byte array, as Activator
                // requires.
                BinaryPayload2 payload = Activator.CreateInstance(_payloadTypes[someEvent], new object[] { data }) as BinaryPayload2;
                payload.Value = senderId;
                _registry.Dispatch<NetworkEvents.NetworkEvent>(someEvent, new object[] { payload });
            }
            else
            {
                _registry.Dispatch<NetworkEvents.NetworkEvent>(someEvent);
            }
        }
    }

    public void Dispatch<T>(NetworkEvents.NetworkEvent someEvent, T sender, string message)
    {
        // String messages are Base64 and are decoded to bytes before the normal dispatch.
        byte[] data = Convert.FromBase64String(message);
        SendData<T>(someEvent, sender, data);
    }
}
