/*
 * Keeps a single lazily created ConnectionService whose game-server connection is built on first
 * use from the current user name. Connect and GetConnection both create the client when it is
 * missing, so either one may be called first. Connect then fetches the profile and reports through
 * the callbacks it was given.
 */
using Svelto.Context;
using Svelto.ECS;

internal sealed class ConnectionService : ConnectionBase
{
    static ConnectionService instance;
    
    ConnectionService()
    {
    }

    public static ConnectionService GetInstance()
    {
        if (instance == null)
        {
            instance = new ConnectionService();
        }

        return instance;
    }

    public void Disconnect()
    {
        client.Disconnect();
    }

    public void Connect(System.Action<RequestDispatcher> onConnected, System.Action<System.Exception> onError)
    {
        if (client == null)
            client = new GameServerConnection(ServiceLocator.GetInstance().GetUserName());

        client.FetchProfile(onConnected, onError);
    }

    public ConnectionProxy GetConnection()
    {
        if (client == null)
            client = new GameServerConnection(ServiceLocator.GetInstance().GetUserName());

        // Gives null if client was set elsewhere to a type other than GameServerConnection.
        return client as GameServerConnection;
    }

}
