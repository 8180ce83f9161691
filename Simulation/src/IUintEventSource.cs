/// <summary>
/// uint events for the player's CPU power (the allowance) and CPU load (the total the placed parts
/// use).
/// </summary>
internal interface IUintEventSource
{
	/// <summary>
	/// Remove a listener with the same delegate instance that was added.
	/// </summary>
	void AddCPUPowerListener(System.Action<uint> listener);
	void AddCPULoadListener(System.Action<uint> listener);
	void RemoveCPUPowerListener(System.Action<uint> listener);
	void RemoveCPULoadListener(System.Action<uint> listener);
}
