using System;
using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends and receives battle events, building typed payloads from the raw bytes for events
/// registered with a payload type.
/// </summary>
internal sealed class NetworkEventDispatcher2 : NetworkSender
{
    private CommandRegistry _dispatcher;
    private EventRouterClientBolt _eventRouter;
    private Dictionary<NetworkEvents.NetworkEvent, Type> _networkTypes = new Dictionary<NetworkEvents.NetworkEvent, Type>();

    [Inject]
    public ObjectIdRegistry Serializer { private get; set; }

    public NetworkEventDispatcher2()
    {
        _dispatcher = new CommandRegistry();
        _eventRouter = SharedComponentLocator.GetInstance().GetOrAddComponent<EventRouterClientBolt>();
        _eventRouter.networkEventManager = this;
    }

    public void RegisterCommand(NetworkEvents.NetworkEvent networkEvent, ICommand command)
    {
        _dispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent>(networkEvent, command);
    }
    
    //Register message handlers with their expected response parameters
    public void RegisterCommand<T>(NetworkEvents.NetworkEvent networkEvent, ICommand command) where T: BinaryPayload2
    {
        _dispatcher.DispatchWithHandler<NetworkEvents.NetworkEvent>(networkEvent, command);
        // Registering again replaces the payload type for that event.
        if (_networkTypes.ContainsKey(networkEvent))
        {
            _networkTypes[networkEvent] = typeof(T);
        }
        else
        {
            _networkTypes.Add(networkEvent, typeof(T));
        }
    }

    public void SendEvent(NetworkEvents.NetworkEvent eventType, BinaryPayload2 eventMessage)
    {
        byte[] dataToSend = eventMessage.Serialize();
        _eventRouter.SendRemoteEvent(eventType, dataToSend);
    }

    public void SendData<T>(NetworkEvents.NetworkEvent incomingEvent, T eventCode, byte[] parameters)
    {
        // Events with no registered payload type are dropped without dispatch.
        if (_networkTypes.ContainsKey(incomingEvent))
        {
            if (typeof(BinaryPayload2).IsAssignableFrom(_networkTypes[incomingEvent]))
            {
                // The payload type needs a constructor that takes a byte array, or this call
                // throws.
                var response = Activator.CreateInstance(_networkTypes[incomingEvent], parameters) as BinaryPayload2;
                response.Value = Serializer.GetId<T>(eventCode);
                _dispatcher.Dispatch<NetworkEvents.NetworkEvent>(incomingEvent, response);
            }
            else
            {
                _dispatcher.Dispatch<NetworkEvents.NetworkEvent>(incomingEvent);
            }
        }
    }
}
