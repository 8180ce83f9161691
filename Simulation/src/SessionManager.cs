using System;

internal sealed class SessionManager : ConnectionBase
{
	private static SessionManager instance;

	private SessionManager()
	{
	}

	static SessionManager()
	{
	}

	/// <summary>
	/// Lazy creation without locking assumes it is called only from the main thread.
	/// </summary>
	public static SessionManager GetInstance()
	{
		if (instance == null)
		{
			instance = new SessionManager();
		}
		return instance;
	}

	public void RequestSession(Action<RequestDispatcher> onSuccess, Action<Exception> onError)
	{
		if (client == null)
		{
			client = new ChatClient(ServiceLocator.GetInstance().GetUserName());
		}
		client.FetchProfile(onSuccess, onError);
	}

	public ChatClient GetSession()
	{
		if (client == null)
		{
			client = new ChatClient(ServiceLocator.GetInstance().GetUserName());
		}
		return client as ChatClient;
	}

	/// <summary>
	/// The callback runs at once if the client is already ready. Otherwise it is deferred until the
	/// client signals it is.
	/// </summary>
	public void GetSessionWhenReady(Action<ChatClient> callback)
	{
		if (client == null)
		{
			client = new ChatClient(ServiceLocator.GetInstance().GetUserName());
		}
		if (client.IsReady())
		{
			callback(client as ChatClient);
		}
		else
		{
			client.CallWhenReady(delegate
			{
				callback(client as ChatClient);
			});
		}
	}
}
