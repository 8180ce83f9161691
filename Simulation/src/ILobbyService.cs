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
	/// Ask this before JoinGameMode, so that a mode that cannot be entered for that room is not
	/// requested.
	/// </summary>
	bool IsModeAvailable(string roomId, GameModeType gameMode);
}
