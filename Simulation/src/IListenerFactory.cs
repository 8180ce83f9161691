/// <summary>
/// Creates typed listeners that wrap plain delegates.
/// </summary>
internal interface IListenerFactory : FriendEventRegistry
{
	/// <summary>
	/// TListener must implement IVoidListener. The second overload requires a two-argument
	/// DualDataListener.
	/// </summary>
	TListener CreateListener<TListener>(System.Action callback) where TListener : IVoidListener;
	TListener CreateListener<TListener, TData1, TData2>(System.Action<TData1, TData2> callback) where TListener : DualDataListener<TData1, TData2>;

	/// <summary>
	/// Hands an event the connection received to the listeners of its code.
	/// </summary>
	void DispatchEvent(ExitGames.Client.Photon.EventData eventData);
}
