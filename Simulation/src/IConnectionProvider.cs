/// <summary>
/// Exposes a connection's connect and loss listeners, native handle, session, host, player, latency
/// and version figures, player names, and a room list delivered by callback.
/// </summary>
internal interface IConnectionProvider
{
	void AddConnectionListener(System.Action listener);
	void AddConnectionLostListener(System.Action listener);
	System.IntPtr GetNativeHandle();
	uint GetMaxPlayers();
	uint GetPlayerCount();
	uint GetSessionId();
	uint GetHostId();
	uint GetLatency();
	uint GetVersion();
	string[] GetPlayerNames();
	void RequestRoomList(System.Action<Svelto.DataStructures.ReadOnlyDictionary<string, AssetHandle>> onReceived);
}
