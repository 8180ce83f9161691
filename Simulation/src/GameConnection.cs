using System;
using System.Collections.Generic;
using PlayerEvriVex;

/// <summary>
/// The game-services room connection of the signed-in client. Handlers are registered per
/// message type; every message the room sends goes through onMessage to the handlers of its type.
/// </summary>
internal sealed class GameConnection
{
    public GameConnection(Connection connection, Client client)
    {
        this.connection = connection;
        this.client = client;
        connection.OnMessage += onMessage;
    }

    public Client GetClient()
    {
        return client;
    }

    public void AddHandler(string[] types, MessageReceivedEventHandler handler)
    {
        for (int i = 0; i < types.Length; i++)
        {
            MessageReceivedEventHandler handlers;
            typeHandlers.TryGetValue(types[i], out handlers);
            typeHandlers[types[i]] = handlers + handler;
        }
    }

    public void Send(Message message, Action<Exception> onError)
    {
        try
        {
            connection.Send(message);
        }
        catch (Exception exception)
        {
            onError(exception);
        }
    }

    public void onMessage(object sender, Message message)
    {
        MessageReceivedEventHandler handlers;
        if (typeHandlers.TryGetValue(message.Type, out handlers) && handlers != null)
        {
            handlers(sender, message);
        }
    }

    readonly Connection connection;
    readonly Client client;
    readonly Dictionary<string, MessageReceivedEventHandler> typeHandlers = new Dictionary<string, MessageReceivedEventHandler>();
}
