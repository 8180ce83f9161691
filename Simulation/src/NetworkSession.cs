using System;

/// <summary>
/// The social service connection, made on first use with the local player's name.
/// </summary>
internal sealed class NetworkSession : ConnectionBase
{
    static NetworkSession instance;

    NetworkSession()
    {
    }

    public static NetworkSession GetInstance()
    {
        if (instance == null)
        {
            instance = new NetworkSession();
        }
        return instance;
    }

    public void Connect(Action<RequestDispatcher> onConnected, Action<Exception> onError)
    {
        GetConnection().FetchProfile(onConnected, onError);
    }

    public ConnectionProxy GetConnection()
    {
        if (client == null)
        {
            client = new GameServerConnection2(ServiceLocator.GetInstance().GetUserName());
        }
        return client;
    }
}
