/// <summary>
/// uint events for score and time.
/// </summary>
internal interface IUintEventSource
{
	/// <summary>
	/// Remove a listener with the same delegate instance that was added.
	/// </summary>
	void AddScoreListener(System.Action<uint> listener);
	void RemoveScoreListener(System.Action<uint> listener);
	void AddTimeListener(System.Action<uint> listener);
	void RemoveTimeListener(System.Action<uint> listener);
}
