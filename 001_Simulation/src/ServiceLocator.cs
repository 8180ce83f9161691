/*
 * Holds the one back-end client of the session. BasicConnect signs in with the game credentials
 * that the auth service handed out, SimpleConnect with the name and password the player typed.
 * Either way the connected client is kept, and later callers get it through RequestClient or read
 * the signed-in user from it.
 */
using System;
using System.Collections.Generic;
using PlayerEvriVex;
using UnityEngine;

internal sealed class ServiceLocator
{
	const string GameId = "game";

	const string ConnectionId = "public";

	static ServiceLocator _instance;

	Client _client;

	string _userName = string.Empty;

	public static ServiceLocator GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ServiceLocator();
		}
		return _instance;
	}

	public void BasicConnect(string userName, string password, Action<Client> onSuccess, Action<Exception> onError)
	{
		Dictionary<string, string> authArgs = new Dictionary<string, string>();
		authArgs["userId"] = userName;
		authArgs["auth"] = password;
		PlayerIO.Authenticate(GameId, ConnectionId, authArgs, null, delegate (Client client)
		{
			OnConnected(userName, client, onSuccess);
		}, delegate (PlayerIOError error)
		{
			onError(error);
		});
	}

	public void SimpleConnect(string userName, string password, Action<Client> onSuccess, Action<Exception> onError)
	{
		PlayerIO.QuickConnect.SimpleConnect(GameId, userName, password, null, delegate (Client client)
		{
			OnConnected(userName, client, onSuccess);
		}, delegate (PlayerIOError error)
		{
			onError(error);
		});
	}

	void OnConnected(string userName, Client client, Action<Client> onSuccess)
	{
		_client = client;
		_userName = userName;
		onSuccess(client);
	}

	/// <summary>
	/// Hands over the connected client; without one the error callback, if any, is told.
	/// </summary>
	public void RequestClient(Action<Client> onClient, Action<PlayerIOError> onError)
	{
		if (_client != null)
		{
			onClient(_client);
		}
		else if (onError != null)
		{
			onError(new PlayerIOError(ErrorCode.GeneralError, "Not connected"));
		}
	}

	public Client CurrentConnection()
	{
		return _client;
	}

	public string GetConnectedUserId()
	{
		return _client.ConnectUserId;
	}

	public string GetUserName()
	{
		return _userName;
	}

	public string GetSettingsDirectory()
	{
		return Application.persistentDataPath + "/";
	}
}
