/// <summary>
/// Connects a client using a string and an int, or disconnects it.
/// </summary>
public interface INetworkConnectionClient
{
	void Connect(string p0, int p1);

	void Disconnect();
}
