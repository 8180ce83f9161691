/// <summary>
/// Server-side callbacks for when a player, identified by an int, connects or disconnects.
/// </summary>
public interface IConnectionStatusHandlerServer
{
	void OnPlayerConnected(int p0);

	void OnPlayerDisconnected(int p0);
}
