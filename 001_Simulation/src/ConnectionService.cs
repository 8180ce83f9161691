using Svelto.Context;
using Svelto.ECS;

/// <summary>
/// Lazy singleton without locking, so it is meant for one thread. The connection is made on first
/// use, with the local player's name.
/// </summary>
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

    /// <summary>
    /// Throws if called before Connect or GetConnection has made the connection.
    /// </summary>
    public void Disconnect()
    {
        hwe.Disconnect();
    }

    public void Connect(System.Action<RequestDispatcher> onConnected, System.Action<System.Exception> onError)
    {
        if (hwe == null)
            hwe = new GameServerConnection(byd.adeg().adee());

        hwe.advc(onConnected, onError);
    }

    public ConnectionProxy GetConnection()
    {
        if (hwe == null)
            hwe = new GameServerConnection(byd.adeg().adee());

        // Gives null if hwe was set elsewhere to a type other than GameServerConnection.
        return hwe as GameServerConnection;
    }

}
