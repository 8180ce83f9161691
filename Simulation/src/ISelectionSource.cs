/// <summary>
/// Reports a uint selection, whether one exists, and notifies listeners.
/// </summary>
internal interface ISelectionSource
{
	void AddSelectionListener(System.Action<uint> listener);
	void RemoveSelectionListener(System.Action<uint> listener);
	bool HasSelection();
	uint GetSelection();
}
