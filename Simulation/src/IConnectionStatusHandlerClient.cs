/// <summary>
/// Client-side callbacks for three connection outcomes: failed (with a string), lost, or
/// disconnected.
/// </summary>
public interface IConnectionStatusHandlerClient
{
	void OnConnectionFailed(string p0);

	void OnConnectionLost();

	void OnDisconnected();
}
