/// <summary>
/// Slot events: listeners for slot, slot-value and slot-cleared events, plus methods to clear a
/// slot, set its uint value or select it.
/// </summary>
internal interface IIndexedEventSource
{
	void AddSlotListener(System.Action<int> listener);
	void RemoveSlotListener(System.Action<int> listener);
	void AddSlotValueListener(System.Action<int, uint> listener);
	void RemoveSlotValueListener(System.Action<int, uint> listener);
	void AddSlotClearedListener(System.Action<int> listener);
	void RemoveSlotClearedListener(System.Action<int> listener);
	void ClearSlot(int slot);
	void SetSlotValue(int slot, uint value);
	void SelectSlot(int slot);
}
