/*
 * Holds the one back-end client of the session. BasicConnect signs in with the game credentials
 * that the auth service handed out, SimpleConnect with the name and password the player typed.
 * Either way the connected client is kept, and later callers get it through RequestClient or read
 * the signed-in user from it. RequestGameConnection hands out the player's game-services room connection, joining
 * the room on first use; callers that ask while it is being joined wait for the same join.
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

	GameConnection _gameConnection;

	List<KeyValuePair<Action<GameConnection>, Action<Exception, bool>>> _waitingForGameConnection;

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

	public void RequestGameConnection(Action<GameConnection> onConnection, Action<Exception, bool> onError)
	{
		if (_gameConnection != null)
		{
			onConnection(_gameConnection);
			return;
		}
		if (_client == null)
		{
			onError(new PlayerIOError(ErrorCode.GeneralError, "Not connected"), false);
			return;
		}
		bool joining = _waitingForGameConnection != null;
		if (!joining)
		{
			_waitingForGameConnection = new List<KeyValuePair<Action<GameConnection>, Action<Exception, bool>>>();
		}
		_waitingForGameConnection.Add(new KeyValuePair<Action<GameConnection>, Action<Exception, bool>>(onConnection, onError));
		if (joining)
		{
			return;
		}
		Client client = _client;
		client.Multiplayer.CreateJoinRoom(client.ConnectUserId, ResourceStrings.Lookup(-700116297), false, null, null, delegate (Connection connection)
		{
			_gameConnection = new GameConnection(connection, client);
			connection.AddOnDisconnect(delegate (object sender, string reason)
			{
				_gameConnection = null;
			});
			foreach (KeyValuePair<Action<GameConnection>, Action<Exception, bool>> waiting in TakeWaiting())
			{
				waiting.Key(_gameConnection);
			}
		}, delegate (PlayerIOError error)
		{
			foreach (KeyValuePair<Action<GameConnection>, Action<Exception, bool>> waiting in TakeWaiting())
			{
				waiting.Value(error, true);
			}
		});
	}

	List<KeyValuePair<Action<GameConnection>, Action<Exception, bool>>> TakeWaiting()
	{
		List<KeyValuePair<Action<GameConnection>, Action<Exception, bool>>> waiting = _waitingForGameConnection;
		_waitingForGameConnection = null;
		return waiting;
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
