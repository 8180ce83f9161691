/// <summary>
/// Contract for entering the lobby and picking a game mode. Results come back through the callbacks
/// rather than as return values.
/// </summary>
internal interface ILobbyService
{
	/// <summary>
	/// The string handed to onConnected comes paired with the game mode type the lobby reports.
	/// </summary>
	void ConnectToLobby(PlayerEvriVex.Client client, string roomId, System.Action<string, GameModeType> onConnected);
	void JoinGameMode(PlayerEvriVex.Client client, GameModeType gameMode, string roomId, System.Action<string> onJoined);
	/// <summary>
	/// True when the room is wrong: a party room id mismatch, an empty id, or a mode mismatch.
	/// </summary>
	bool IsWrongRoom(string roomId, GameModeType gameMode);
}
