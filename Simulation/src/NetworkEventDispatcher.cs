using System;
using System.Collections.Generic;
using NetworkEvents;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Maps network events to commands and, where registered, to a payload type built from the received
/// bytes.
/// </summary>
internal sealed class NetworkEventDispatcher : NetworkSender
{
	private CommandRegistry _commandRegistry;
	private EventRouterClientUnity _eventRouter;
	private Dictionary<NetworkEvent, Type> _eventTypes = new Dictionary<NetworkEvent, Type>();

	public NetworkEventDispatcher()
	{
		_commandRegistry = new CommandRegistry();
		_eventRouter = SharedComponentLocator.GetInstance().GetOrAddComponent<EventRouterClientUnity>();
		_eventRouter.networkEventManager = this;
	}

	[Inject]
	public ObjectIdRegistry EventSerializer { private get; set; }

	public void RegisterCommand(NetworkEvent networkEvent, ICommand command)
	{
		_commandRegistry.DispatchWithHandler<NetworkEvent>(networkEvent, command);
	}

	/// <summary>
	/// Registering the same event again replaces its payload type; the last call wins.
	/// </summary>
	public void RegisterCommand<T>(NetworkEvent networkEvent, ICommand command) where T : BinaryPayload2
	{
		_commandRegistry.DispatchWithHandler<NetworkEvent>(networkEvent, command);
		if (_eventTypes.ContainsKey(networkEvent))
		{
			_eventTypes[networkEvent] = typeof(T);
		}
		else
		{
			_eventTypes.Add(networkEvent, typeof(T));
		}
	}

	public void SendEvent(NetworkEvent networkEvent, BinaryPayload2 payload)
	{
		byte[] data = payload.Serialize();
		_eventRouter.SendRemoteEvent(networkEvent, data);
	}

	/// <summary>
	/// Events that were never registered through either RegisterCommand overload are dropped here.
	/// </summary>
	public void SendData<T>(NetworkEvent networkEvent, T sender, byte[] data)
	{
		if (_eventTypes.ContainsKey(networkEvent))
		{
			if (typeof(BinaryPayload2).IsAssignableFrom(_eventTypes[networkEvent]))
			{
				// The payload type must have a constructor that takes a byte[]; otherwise
				// CreateInstance throws.
				BinaryPayload2 payload = Activator.CreateInstance(_eventTypes[networkEvent], new object[] { data }) as BinaryPayload2;
				// Stamps the payload with the sender's id, so commands can tell who sent it.
				payload.Value = EventSerializer.GetId<T>(sender);
				EdsConsole.Print(ResourceStrings.Lookup(-700066052) + _eventTypes[networkEvent]);
				_commandRegistry.Dispatch<NetworkEvent>(networkEvent, new object[] { payload });
			}
			else
			{
				// Events registered with a non-payload type are dispatched without any arguments.
				_commandRegistry.Dispatch<NetworkEvent>(networkEvent);
			}
		}
	}

	public void ReceiveEvent<T>(NetworkEvent networkEvent, T sender, string data)
	{
		// String data must be Base64; otherwise FromBase64String throws a FormatException.
		byte[] bytes = Convert.FromBase64String(data);
		SendData<T>(networkEvent, sender, bytes);
	}
}
