/// <summary>
/// Adds and removes listeners that receive an int and a bool state.
/// </summary>
internal interface IBoolEventSource
{
	void AddStateListener(System.Action<int, bool> listener);
	void RemoveStateListener(System.Action<int, bool> listener);
}
