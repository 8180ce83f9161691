/// <summary>
/// Receivers for a raw byte array and, in IBoolReceiver, a bool state change.
/// </summary>
internal interface IByteArrayReceiver
{
	void OnDataReceived(byte[] data);
}
internal interface IBoolReceiver
{
	void OnStateChanged(bool state);
}
