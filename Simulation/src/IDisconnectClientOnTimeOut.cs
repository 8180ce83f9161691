/// <summary>
/// Timeout watcher that is told of each received update and can be switched off.
/// </summary>
public interface IDisconnectClientOnTimeOut
{
	void NotifyUpdateRecieved();

	void Disable();
}
