/*
 * Keeps one shared room connection and joins rooms through a lobby service. A join first gets a
 * client from ServiceLocator and then waits in a coroutine until no join is in progress. If a
 * connection already exists it is reused; otherwise the lobby supplies a room id and game mode and
 * JoinRoom joins that room. The _connecting flag is set in JoinRoom and cleared on success, after
 * Disconnected reports a failure, or when the connection signals a disconnect. A join error
 * schedules a new lobby connect ten seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PlayerEvriVex;
using Svelto.Tasks;
using UnityEngine;

internal sealed class RoomManager
{
	/// <summary>
	/// Created on the first call to Instance.
	/// </summary>
	private static RoomManager _instance;

	private Connection _connection;

	/// <summary>
	/// Polled every frame by WaitUntilIdle and ForceDisconnect, so the next request or disconnect
	/// waits for the current join.
	/// </summary>
	private bool _connecting;

	private string _roomID = string.Empty;

	private GameModeType _gameModeType = GameModeType.Ranked;

	/// <summary>
	/// A multicast delegate that is null while no listener is registered.
	/// </summary>
	private Action<PlayerIoConnection> _joinListeners;

	public RoomManager()
	{
	}

	public static RoomManager Instance()
	{
		if (_instance == null)
		{
			RoomManager.CreateInstance();
		}
		return _instance;
	}

	public bool IsConnected()
	{
		bool connected = true;
		// True only when a connection exists and reports itself connected.
		return this._connection != null && this._connection.Connected == connected;
	}

	public string GetCurrentRoomId()
	{
		return this._roomID;
	}

	public GameModeType GetCurrentGameMode()
	{
		return this._gameModeType;
	}

	public void Join(Dictionary<string, string> roomData, ILobbyService lobbyService, Action<PlayerIoConnection> Success, Action<Exception, bool> Fail)
	{
		this.ConnectAndJoin(roomData, lobbyService, Success, Fail, null);
	}

	public void ListRooms(Action<RoomInfo[]> callback)
	{
		ServiceLocator.GetInstance().RequestClient(delegate (Client client)
		{
			// A listing error passes an empty array to the callback instead of an error.
			client.Multiplayer.ListRooms(ResourceStrings.Lookup(-700116297), null, 0, 0, new Callback<RoomInfo[]>(delegate (RoomInfo[] rooms){ callback(rooms); }), delegate (PlayerIOError error) { callback(new RoomInfo[0]); });
		}, null);
	}

	public void CreateRoom(ILobbyService lobbyService, GameModeType gameModeType, Action<string> Callback)
	{
		ServiceLocator.GetInstance().RequestClient(delegate (Client client)
		{
			lobbyService.JoinGameMode(client, gameModeType, ResourceStrings.Lookup(-700116297), Callback);
		}, null);
	}

	private void ConnectAndJoin(Dictionary<string, string> roomData, ILobbyService lobbyService, Action<PlayerIoConnection> Success, Action<Exception, bool> Fail, Action onDisconnect)
	{
		ServiceLocator.GetInstance().RequestClient(delegate (Client client)
		{
			// Deciding only after any running join ends lets a request made during that join reuse
			// its connection.
			TaskRunner.Instance.Run(this.WaitUntilIdle(delegate
			{
				if (!this.IsConnected())
				{
					// Fail is wrapped so that failures on this path report true as the second
					// argument.
					this.Connect(client, lobbyService, roomData, Success, delegate (Exception error) { Fail(error, true); });
				}
				else
				{
					Success(new PlayerIoConnection(this._connection, client));
				}
			}), true);
		}, null);
	}

	private void Connect(Client client, ILobbyService lobbyService, Dictionary<string, string> joinData, Action<PlayerIoConnection> Success, Action<Exception> Fail)
	{
		// A null dictionary is replaced so the fixed entry below can be added. A caller's
		// dictionary is changed in place.
		if (joinData == null)
		{
			joinData = new Dictionary<string, string>();
		}
		joinData[ResourceStrings.Lookup(-700062494)] = ResourceStrings.Lookup(-700106109);
		// The lobby picks the room id and game mode, and the join itself happens in JoinRoom.
		lobbyService.ConnectToLobby(client, ResourceStrings.Lookup(-700116297), delegate(string roomId, GameModeType gameModeType) { this.JoinRoom(roomId, gameModeType, lobbyService, ResourceStrings.Lookup(-700116297), client, joinData, Success, Fail); });
	}

	private void Connected(Client client, Action<PlayerIoConnection> Success, Connection connection, string roomID)
	{
		Utility.Console.Log(ResourceStrings.Lookup(-700062507) + roomID);
		this._connection = connection;
		// DisconnectHandler later clears _connection and _connecting when this connection drops.
		connection.AddOnDisconnect(this.DisconnectHandler);
		PlayerIoConnection joined = new PlayerIoConnection(connection, client);
		if (this._joinListeners != null)
		{
			this._joinListeners(joined);
		}
		Success(joined);
	}

	/// <summary>
	/// Listeners are told of every room connection joined from now on, before the joiner is.
	/// </summary>
	public void AddJoinListener(Action<PlayerIoConnection> listener)
	{
		this._joinListeners += listener;
	}

	public void RemoveJoinListener(Action<PlayerIoConnection> listener)
	{
		this._joinListeners -= listener;
	}

	private void JoinRoom(string roomID, GameModeType gameModeType, ILobbyService lobbyService, string roomType, Client client, Dictionary<string, string> roomData, Action<PlayerIoConnection> Success, Action<Exception> Fail)
	{
		// While an error dialogue is shown the join is skipped: no callback runs and _connecting
		// stays as it was.
		if (ErrorDialogueBootstrapper.IsErrorShown())
		{
			return;
		}
		this._connecting = true;
		client.Multiplayer.JoinRoom(roomID, roomData, delegate (Connection connection)
		{
			// Detaching the handler from the previous connection stops its later disconnect from
			// clearing the new connection.
			if (this._connection != null)
			{
				this._connection.OnDisconnect -= this.DisconnectHandler;
			}
			// A connection that arrives unconnected is reported through Disconnected, which calls
			// Fail and clears _connecting on the main thread.
			if (!connection.Connected)
			{
				this.Disconnected(Fail, new Exception(ResourceStrings.Lookup(-700060692)), roomID, client);
				return;
			}
			// A wrong room is logged and a disconnect is requested, but the join still completes
			// below. Disconnect waits for _connecting, which is cleared at the end of this
			// callback, and then disconnects the stored connection.
			if (lobbyService.IsWrongRoom(roomID, gameModeType))
			{
				Utility.Console.LogError(ResourceStrings.Lookup(-700060871));
				this.Disconnect();
			}
			this._roomID = roomID;
			this._gameModeType = gameModeType;
			this.Connected(client, Success, connection, roomID);
			this._connecting = false;
		}, delegate(PlayerIOError error) {
			Utility.Console.LogError(ResourceStrings.Lookup(-700060822) + error.Message + ResourceStrings.Lookup(-700060863));
			// The retry repeats the whole lobby connect, not just this room join.
			TaskRunner.Instance.Run(this.WaitBeforeRetryingConnection(10f, lobbyService, roomID, roomType, client, roomData, Success, Fail), true);
		});
	}

	private IEnumerator WaitBeforeRetryingConnection(float delay, ILobbyService lobbyService, string roomID, string roomType, Client client, Dictionary<string, string> roomData, Action<PlayerIoConnection> Success, Action<Exception> Fail)
	{
		// When no world is active, the retry is dropped.
		if (!WorldSwitcher.IsWorldActive)
		{
			yield break;
		}
		// Counts down by frame time. For example, a 10 second delay at 60 frames per second yields
		// about 600 times.
		while ((delay -= Time.deltaTime) > 0f)
		{
			yield return null;
		}
		// The retry is pushed to MainThreadCaller instead of running inside the coroutine.
		MainThreadCaller.Instance.PushAction(delegate
		{
			this.Connect(client, lobbyService, roomData, Success, Fail);
		});
	}

	private void Disconnected(Action<Exception> fail, Exception error, string roomID, Client client)
	{
		// Logging, the fail callback and clearing _connecting run on the main thread, and
		// _connecting is cleared only after fail returns.
		MainThreadCaller.Instance.PushAction(delegate
		{
			Dictionary<string, string> details = new Dictionary<string, string>();
			details.Add(ResourceStrings.Lookup(-700062530), roomID);
			details.Add(ResourceStrings.Lookup(-700107906), error.ToString());
			RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700062559), client.ConnectUserId, null, details);
			Utility.Console.Log(ResourceStrings.Lookup(-700062577) + error.ToString());
			fail(error);
			this._connecting = false;
		});
	}

	private void DisconnectHandler(object sender, string message)
	{
		this._connection = null;
		this._connecting = false;
		Utility.Console.LogWarning(ResourceStrings.Lookup(-700062658) + message);
	}

	private IEnumerator WaitUntilIdle(Action callback)
	{
		// Polls once per frame. The callback runs without yielding if _connecting is already
		// false.
		while (this._connecting)
		{
			yield return null;
		}
		callback();
	}

	public void Disconnect()
	{
		TaskRunner.Instance.Run(this.ForceDisconnect(), true);
	}

	private IEnumerator ForceDisconnect()
	{
		// Waiting for a running join makes the disconnect apply to the connection that join
		// stores.
		while (this._connecting)
		{
			yield return null;
		}
		if (this._connection != null)
		{
			this._connection.Disconnect();
		}
	}

	private static void CreateInstance()
	{
		RoomManager._instance = new RoomManager();
	}

	public StubNetworkListener RegisterMessageHandler()
	{
		StubNetworkListener result = new StubNetworkListener();
		// Without a connection, the listener is returned unattached. This code does not attach it
		// when a connection appears later.
		if (this._connection != null)
		{
			this._connection.AddOnMessage(new MessageReceivedEventHandler(result.ConfigMessageHandler));
		}
		return result;
	}
}
