/// <summary>
/// Starts a server from two ints and a flag, or stops it.
/// </summary>
public interface INetworkConnectionServer
{
	void StartServer(int p0, int p1, bool p2);

	void StopServer();
}
