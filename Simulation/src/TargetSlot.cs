/// <summary>
/// Pairs a TargetInfo with an int index.
/// </summary>
internal struct TargetSlot
{
	public TargetInfo Target;
	public int Index;
}
/// <summary>
/// Listeners for int-keyed level, name and count events, each with a remove, and UpdateCount taking
/// an id and a count.
/// </summary>
internal interface IIntEventSource
{
	void AddLevelListener(System.Action<int> listener);
	void RemoveLevelListener(System.Action<int> listener);
	void AddNameListener(System.Action<int, string> listener);
	void RemoveNameListener(System.Action<int, string> listener);
	void AddCountListener(System.Action<int, int> listener);
	void RemoveCountListener(System.Action<int, int> listener);
	void UpdateCount(int id, int count);
}
